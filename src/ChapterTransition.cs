/*
 * On leaving the animator state, asks GameManager to load the next level.
 */
using UnityEngine;

public class ChapterTransition : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameManager.control.LoadNextLevel();
    }
}

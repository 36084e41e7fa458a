/*
 * On leaving the animator state, loads the launch menu scene by its SceneNav build index.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditExit : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Application.LoadLevel((int)GameManager.SceneNav.LAUNCH_MENU);
    }
}

/*
 * On leaving the animator state, calls the effects controller's RemoveWinComplete.
 */
using UnityEngine;

public class LoadNextPuzzle : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GraphicsSystemControl.control.specialFXController.RemoveWinComplete();
    }
}

/*
 * On leaving the animator state, tells the effects controller to run its background exit.
 */
using UnityEngine;

public class ExitBackground : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GraphicsSystemControl.control.specialFXController.BackgroundExit();
    }
}

/*
 * On leaving the animator state, tells the effects controller the curtain has opened.
 */
using UnityEngine;

public class CurtainOpened : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GraphicsSystemControl.control.specialFXController.CurtainOpened();        
    }
}

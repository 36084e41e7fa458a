/*
 * On leaving the animator state, starts the HUD intro effect and sets the game state to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundEnter : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GraphicsSystemControl.control.specialFXController.HUDIntro();
        
        GameManager.control.SetGameState(0);
    }
}

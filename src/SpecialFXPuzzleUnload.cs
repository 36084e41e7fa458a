/*
 * On leaving the animator state, sets the game state to raw value 3.
 */
using UnityEngine;

public class SpecialFXPuzzleUnload : StateMachineBehaviour
{

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameManager.control.SetGameState(3);
    }
}

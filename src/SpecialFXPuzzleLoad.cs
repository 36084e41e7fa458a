/*
 * On leaving the animator state, sets the game state to the PLAY puzzle state.
 */
using UnityEngine;

public class SpecialFXPuzzleLoad : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameManager.control.SetGameState((int)GameManager.PuzzleState.PLAY);
    }
}

/*
 * On leaving the animator state, finds the LaunchMenu object and calls its
 * LaunchMenuControl.LogoExit.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogoExit : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameObject.Find("LaunchMenu").GetComponent<LaunchMenuControl>().LogoExit();
    }
}

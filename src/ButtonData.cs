/*
 * Per-button index and active flag, set by code, hidden in Inspector.
 */
using UnityEngine;

public class ButtonData : MonoBehaviour
{
    [HideInInspector]
    public int buttonIndex;
    [HideInInspector]
    public bool active;

    public ButtonData(){}
}

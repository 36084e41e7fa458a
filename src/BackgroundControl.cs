using UnityEngine;

/// <summary>
/// Scene-local: each load overwrites control with the newest instance, and nothing is kept across
/// scenes.
/// </summary>
public class BackgroundControl : MonoBehaviour {
    //Control
    public static BackgroundControl control;    //For code readability, use BackgroundControl.control.
    [HideInInspector]
    public Animator environmentAnimation;
    public int chapter;

    void Awake() {
        control = this;
        onLoad();
    }

    // Use this for initialization
    void onLoad() {
        //Find Animator
        environmentAnimation = gameObject.GetComponent<Animator>();
    }
}

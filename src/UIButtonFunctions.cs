/*
 * Handles puzzle-screen input and HUD buttons. Update raycasts on a press to toggle a node or
 * start holding the dialog panel, drags the panel while held, and on release treats the gesture as
 * a tap, which advances the dialog, or a swipe, which opens or closes it. lockingKey, set through
 * LockInterface, limits which actions are allowed. CanInteract checks it and posts a LOCKED
 * reaction when it refuses.
 */
using UnityEngine;

public class UIButtonFunctions : MonoBehaviour {
    [HideInInspector]
    public Transform dialogScreen;

    float deltaY;
    float screenHeightMult;
    float defaultYPosition;

    bool holding;
    /// <summary>
    /// -1 marks that no press has been recorded yet.
    /// </summary>
    float downY = -1;
    float upY = -1;
    float currentY = -1;
    float previousY = -1;

    /// <summary>
    /// Largest vertical move in pixels for a release to count as a tap.
    /// </summary>
    float tapDeltaTolerance = 5f;
    /// <summary>
    /// A drag is cancelled once the panel's local y is more than this far from its rest position.
    /// </summary>
    float defaultYPositionTolderance = 100;

    /// <summary>
    /// ANONE lets CanInteract allow every action.
    /// </summary>
    int lockingKey = (int)GameManager.Locking.ANONE;

    void Start() {
        dialogScreen = GameObject.Find("HUD_Screen_Dialog").transform;
        defaultYPosition = GraphicsSystemControl.control.dialogManager.gameObject.transform.localPosition.y;
        // Maps screen pixels onto a 1256-unit reference height; for example, on a 628-pixel screen
        // a 10-pixel drag moves the panel 20 units.
        screenHeightMult = 1256.0f / Screen.height;
    }
	
	void Update () {
        bool touchDown = Input.GetMouseButtonDown(0);
        bool touchUp = Input.GetMouseButtonUp(0);
        bool touch = touchDown || touchUp;

        if (!GraphicsSystemControl.control.uiManager.canScroll)
        {
            // While scrolling is disabled, the panel is snapped to its rest position every frame.
            GraphicsSystemControl.control.dialogManager.gameObject.transform.localPosition = new Vector3(0, defaultYPosition, 0);
        }

        if (touch)
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            bool collided = Physics.Raycast(ray, out hit, 100.0f);


            if (collided)
            {
                string collisionTag = hit.collider.tag;

                if (touchDown)
                {
                    // The press position is recorded only when the raycast hits a collider, so a
                    // press that misses keeps the values from the earlier press.
                    downY = Input.mousePosition.y;
                    previousY = downY;

                    if (collisionTag == "Node" && !GameManager.control.isGameOver && CanInteract((int)GameManager.Locking.NODE))
                    {
                        hit.collider.gameObject.GetComponent<Node>().ToggleActive();
                    } else if (collisionTag == "DialogScreen") 
                    {
                        holding = true;
                    }
                }
            }

            // This is outside the collided check, so releasing anywhere ends a hold.
            if (touchUp && holding)
            {
                upY = Input.mousePosition.y;
                // deltaY is measured from the last drag frame, not from the press, so the swipe
                // direction follows the final movement; a positive value (upward on screen) closes
                // the dialog.
                deltaY = upY - previousY;
                holding = false;
                
                bool tapOnlyDialog = Mathf.Abs(upY - downY) <= tapDeltaTolerance;
                // Under the DIALOG lock, swipes are ignored and only taps act; a tap for which
                // NextDialog returns true clears the lock.
                bool dialogGood = lockingKey == (int)GameManager.Locking.DIALOG;

                if (tapOnlyDialog)
                {
                    if(GraphicsSystemControl.control.dialogManager.NextDialog(true) && dialogGood)
                    {
                        lockingKey = (int)GameManager.Locking.ANONE;
                    }
                } else if(!dialogGood)
                {
                    if (deltaY > 0)
                    {
                        DialogToggle((int)GameManager.DialogState.CLOSE);
                    }
                    else if (deltaY < 0)
                    {
                        DialogToggle((int)GameManager.DialogState.OPEN);
                    }
                    else
                    {
                        DialogToggle((int)GameManager.DialogState.HOLD);
                    }
                }
            }

        } else if(holding)
        {
            // Measures how far the panel has moved from its rest position.
            bool notTooFar = Mathf.Abs(GraphicsSystemControl.control.dialogManager.gameObject.transform.localPosition.y - defaultYPosition) <= defaultYPositionTolderance;
            if (!notTooFar)
            {
                holding = false;
                return;
            }
            if (lockingKey == (int)GameManager.Locking.DIALOG)
            {
                return;
            }
            currentY = Input.mousePosition.y;
            deltaY = currentY - previousY;

            // Adds only this frame's scaled movement to the target, since previousY is updated
            // right after.
            GraphicsSystemControl.control.uiManager.SetDialogState(new Vector3(0, GraphicsSystemControl.control.uiManager.targetPosition.y + deltaY * screenHeightMult, 0));
            previousY = currentY;

        }

    }

    public void Next()
    {
        if (CanInteract((int)GameManager.Locking.NEXT))
        {
            GameManager.control.PuzzleTransition();
            // The next-puzzle UI runs only when this transition does not end the section.
            if (!GameManager.control.sectionExit) {
                GraphicsSystemControl.control.uiManager.NextPuzzle();
            } 
        }
    }

    public void Reset()
    {
        if (CanInteract((int)GameManager.Locking.RESET))
        {
            GameManager.control.ResetPuzzle();
        }
    }

    public void DeveloperCheat()
    {
        GameManager.control.DeveloperGameOver();
    }

    public void MenuButtion()
    {
        // Puzzle numbers past LAST_CORE_PUZZLE return to the secret menu, and the rest return to
        // the main menu.
        if (GameManager.control.currentPuzzle > (int)Puzzles.PuzzleNavOne.LAST_CORE_PUZZLE)
        {
            GameManager.control.LoadScene((int)GameManager.SceneNav.SECRET_MENU);
        } else
        {
            GameManager.control.LoadScene((int)GameManager.SceneNav.MAIN_MENU);
        }
    }

    public void HelpButton()
    {
        GraphicsSystemControl.control.uiManager.HelpPopMenu(true);
    }

    private bool CanInteract(int checkUI)
    {

        // true means allowed: the key matches or is ANONE. A refusal posts a LOCKED reaction
        // unless the key is ALL, which refuses silently; for example, with lockingKey at DIALOG,
        // Next is refused and the reaction is posted.
        bool locked = lockingKey == checkUI || lockingKey == (int)GameManager.Locking.ANONE;
        if (!locked && lockingKey != (int)GameManager.Locking.ALL)
        {
            GraphicsSystemControl.control.dialogManager.ReactionPost((int)GameManager.DialogReaction.LOCKED);
        }

        return locked;
    }

    public void LockInterface(int lK)
    {
        lockingKey = lK;
    }

    public void DialogToggle(int state)
    {
        GraphicsSystemControl.control.uiManager.SetDialogState(state, true);
        // Snaps the panel back to its rest position after the state change.
        GraphicsSystemControl.control.dialogManager.gameObject.transform.localPosition = new Vector3(0, defaultYPosition, 0);
    }

}

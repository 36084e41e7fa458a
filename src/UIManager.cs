using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    [HideInInspector]
    public Animator hudAnimator;               //We access the animator to play animations on our UI elements
    [HideInInspector]
    public UIButtonFunctions uiButtonFunctions;
    public Color promptTextColor;
    public Color failTextColor;
    public GameObject moveNoticeTemplate;
    [HideInInspector]
    public PopUpMenu popUpMenu;
    [HideInInspector]
    public TutorialIndicator tutorialIndicator;
    GameObject dialogScreen; //Handle on the UI element that covers a majority of the window for prompts and reaction text.
    //HUD lerp variables
    [HideInInspector]
    public Vector3 targetPosition;
    private Vector3 startPosition;
    private Vector3 currentVelocity;
    private float transitionTimeDefault = 1.0f;
    private float timer = 1.0f;
    private float transitionTimer;
    private float yHide = 1256f;
    private float yMini = 1120f;
    private float yFull;
    [HideInInspector]
    public bool canScroll;
    //End variables for HUD lerp

    GameObject hackButton;      //These are the object variables that handle the UI buttons that are used in each puzzle and story
        GameObject nextButton;      //    for various UI transitions that occur throughout the game.
        GameObject helpButton;
        GameObject restartButton;

        Slider progressBar;
        GameObject moveNotices;
        Text[] puzzleOverMessage;
        Text[] sectionOverMessage;
        Text chapterTitle;
        Text chapterText;
        Text movesText;
        Text puzzleNameText;
        Text reactionText;

        void Awake()
        {
            hackButton = GameObject.Find("HackButton");    //These are initialized when the level scene is loaded, unlike some of the other uiManager
            restartButton = GameObject.Find("RestartButton");    //    objects that are permanently loaded.  They are set inactive and active to yield different
            nextButton = GameObject.Find("NextButton");    //    results depending on the at the button has been pressed, and whether the story or puzzle is being played.
            helpButton = GameObject.Find("HelpButton");
            progressBar = GameObject.Find("ProgressBar").GetComponent<Slider>();
            puzzleOverMessage = GameObject.Find("EndMessage").GetComponentsInChildren<Text>();
            sectionOverMessage = GameObject.Find("SectionEndMessage").GetComponentsInChildren<Text>();
            chapterTitle = GameObject.Find("CurtainTitle").GetComponent<Text>();
            chapterText = GameObject.Find("CurtainText").GetComponent<Text>();
            movesText = GameObject.Find("Text_MovesRemaining").GetComponent<Text>();//Updates how many moves the player has left.
            puzzleNameText = GameObject.Find("Text_Puzzle").GetComponent<Text>();//Updates what level the player is on.
            dialogScreen = GameObject.Find("HUD_Screen_Dialog"); //Auto-finds the prompt text and display prompt at the runtime of a level.
            hudAnimator = gameObject.GetComponent<Animator>();              //Gets the animator object from the UIManager.
            uiButtonFunctions = gameObject.GetComponent<UIButtonFunctions>();//Gets the UIButtons scripts from the UIManager.
            reactionText = GameObject.Find("ReactionPost").GetComponent<Text>();
            moveNotices = GameObject.Find("MoveNotices");
            popUpMenu = GameObject.Find("PopUpMenu").GetComponent<PopUpMenu>();
            tutorialIndicator = GameObject.Find("TutorialObjects").GetComponent<TutorialIndicator>();
        }

        public void UpdateUI(int coveredEdges, bool graphCovered, int movesLeft)
        {
            //Display how many of the edges are covered.
            if (GameManager.control.currentPuzzle <= 18)//Don't give the intermediary reactions when you are into the final chapter.
            {
                GraphicsSystemControl.control.dialogManager.ReactionPost(5, coveredEdges + "/" + PuzzleManager.control.graph.totalGameEdges);
            }
            //Determine how many moves are left by comparing the number of moves the player has made against the optimal number of moves.
            movesText.text = "Moves Remaining: " + (PuzzleManager.control.graph.solution - GameManager.control.score);
        }

        public void InitUI(bool intro)//Sets up all the prompts that happen when a level is started.
        {
            ResetUI();
            int[] positions = GameManager.control.PuzzlePositions(GameManager.control.currentPuzzle);
            // A single space, not empty, stays on screen when intro is false or the chapter is
            // outside 1-6.
            string chapterTitleText = " ";
            string chapterTextText = " ";

            switch (positions[3])//Story title and text, shown when the levels first load in.
            {
                case 1: //Chapter 1
                    if (intro)
                    {
                        chapterTitleText = "Chapter 1\nRebirth";
                        chapterTextText = "Location:\nArbuda Cryonics Facility\n\nDate:\nUnknown\n\nSubject Status:\nFrozen";
                    }
                    break;
                case 2: //Chapter 2
                    if (intro)
                    {
                        chapterTitleText = "Chapter 2\nHungry Ghosts";
                        chapterTextText = "Location:\nVision Processing Hub\n\nSubject Status:\nConfused\n\nAI Status:\nNormal";
                    }
                    break;
                case 3:
                    if (intro)
                    {
                        chapterTitleText = "Chapter 3\nCall of the Siren";
                        chapterTextText = "Location:\nImplant Control Center\n\nSubject Status:\nMotivated\n\nAI Status:\nBlind";
                    }
                    break;
                case 4:
                    if (intro)
                    {
                        chapterTitleText = "Chapter 4\nThe Sleeping Giant?";
                        chapterTextText = "Location:\nAudiolingual Processing Hub\n\nSubject Status:\nEmboldened\n\nAI Status:\nTroubled";
                    }
                    break;

                case 5:
                    if (intro)
                    {
                        chapterTitleText = "Chapter 5\nThe Great Library";
                        chapterTextText = "Location:\nUnknown\n\nSubject Status:\nApprehensive\n\nAI Status:\nUnknown";
                    }
                    break;
                case 6:
                    if (intro)
                    {
                        chapterTitleText = "Chapter 6\nHE Knows When You're Awake";
                        chapterTextText = "Location:\nHE Core Processing Center\n\nSubject Status:\nHopeful\n\nAI Status:\nMurderous";
                    }
                    break;
            }

            chapterTitle.text = chapterTitleText;
            chapterText.text = chapterTextText;

            // positions holds network within section [0], section [1], place in chapter [2] and
            // chapter [3].
            string displayText = "Network " + positions[3] + "." + positions[1] + "." + positions[0];//The text that dispays the level that the player is on.
            puzzleNameText.text = displayText;
            // The float cast avoids integer division. With 3 of 6, the bar reads 0.5 instead of 0.
            progressBar.value = (float)positions[2] / GameManager.control.puzzlePerChapter;
            ShowButtons(true, false, false);//Hides the buttons while the levelstart prompt is displayed.
        }

        void ShowButtons(bool reset, bool next, bool hack)//Shows the proper buttons while intros are showing.
        {
            restartButton.SetActive(reset); //Restart
            nextButton.SetActive(next);//Next
            // Help is always shown exactly when Next is hidden, so the two never appear together.
            helpButton.SetActive(!next);//Help
            hackButton.SetActive(hack);//Hack (disables the puzzle)
        }

        public void NextPuzzle() //When the player has hit next to begin the level.
        {
            ShowButtons(true, false, false);
        }

        public void HelpPopMenu(bool showMenu)
        {
            // A false argument does nothing; the help menu is not closed here.
            if (showMenu)
            {
                popUpMenu.ShowHelpMenu(showMenu);
                uiButtonFunctions.LockInterface((int)GameManager.Locking.ALL);
                SetDialogState((int)GameManager.DialogState.CLOSE, true);//Slides the dialog to its mini position.
            }
        }

        public void Hacking()//At the end of the level, this method fires, completing the level and pulling up UI 
        {                    
            ShowButtons(true, false, false); //Resets buttons so that the next buttons can be shown after a hack.
            string[] pointsMessages = new string[4];
            int[] positions = GameManager.control.PuzzlePositions(GameManager.control.currentPuzzle);
            pointsMessages = PuzzleComplete(pointsMessages);
            
            // A special text replaces the normal points line. If several entries match the puzzle,
            // the last one wins.
            for (int i = 0; i < TextRepo.specialPointMessages.Length; i++)
            {
                if(TextRepo.specialPointMessages[i].puzzleNumber == GameManager.control.currentPuzzle)
                {
                    pointsMessages[0] = "Points: " + TextRepo.specialPointMessages[i].specialPointText;
                }
            }
            

            puzzleOverMessage[0].text = pointsMessages[0];//Shows the points.
            puzzleOverMessage[1].text = "Network " + positions[0] + "/" + GameManager.control.puzzlesPerSeciton + " Disabled!";//Shows the progress messages.
            puzzleOverMessage[2].text = "Hit next and I will load another network.";
            if (GameManager.control.sectionExit)//When the last level of the section is completed, we need to display the section UI.
            {
                // The section message needs at least five Text children, and the end message at
                // least three.
                sectionOverMessage[0].text = (pointsMessages[3]);//Shows the range of networks in the section.
                sectionOverMessage[1].text = "Section " + positions[1] + "/" + GameManager.control.sectionsPerChapter + " Disabled!";//Shows section progress message.
                sectionOverMessage[2].text = "Hit next and I will start a new section.";
                sectionOverMessage[3].text = "Section " + positions[1] + " Complete";
                GraphicsSystemControl.control.specialFXController.SectionEndGoldenNode(true);
                sectionOverMessage[4].text = pointsMessages[1];
            }
        }

        public void ReactionDialog(string message, bool fail, bool repeatReaction)//Displays the reaction dialog.
        {
            reactionText.text = message;

            if (fail)
            {
                reactionText.color = failTextColor;
            }
            else
            {
                reactionText.color = promptTextColor;
            }
            if (repeatReaction)
            {
                hudAnimator.SetTrigger("ShowReaction");
            }
            else
            {
                hudAnimator.SetTrigger("NewReaction");
            }
        }

        public void Hacked()//Handles the UI if the player has used the hack button to skip the level.
        {

            // ResetUI restores promptTextColor on these.
            movesText.color = Color.clear;//These UI elements always remain on the screen in a story, even when the main menu is covering the screen, so we want to make them transparent
            puzzleNameText.color = Color.clear;//    rather than displayed or hidden.
            ShowButtons(true, true, false);//Shows restart and next buttons and hides hack button.
        }

        // Dialog Slider Tween Controllers**************

        public void SetDialogState(Vector3 targetVector)
        {
            // Clamps a dragged position to lie between yFull and yMini, so a drag can never hide
            // the panel.
            if (targetVector.y > yMini)
            {
                targetPosition = new Vector3(0, yMini,0);
            }
            else if (targetVector.y < yFull)
            {
                targetPosition = new Vector3(0, yFull,0);
            }
            else
            {
                targetPosition = targetVector;
            }

            // Start equals target, so Update places the panel at once instead of sliding. This
            // lets it follow a drag directly.
            startPosition = targetPosition;
        }

        public void SetDialogState(int i, bool animateTransition)
        {

            float prevPos = dialogScreen.transform.localPosition.y;
            float target = prevPos;
            switch (i)
            {
                // Lower y means a larger dialog: hidden sits at yHide, mini at yMini and full at
                // yFull, the smallest of the three.
                case 0://hide 256 + 1000 = 1256
                    target = yHide;
                    startPosition = dialogScreen.transform.localPosition;
                    break;
                case 1://Mini is default position
                    target = yMini;
                    startPosition = dialogScreen.transform.localPosition;
                    break;
                case 2://Full
                    target = yFull;
                    startPosition = dialogScreen.transform.localPosition;
                    break;


                // Snaps to mini when prevPos is above half of yMini. With yMini at 1120 the cut is
                // 560, so 700 goes to mini and 400 goes to full.
                case 3://Snaps to mini or full, whichever is nearer.
                    if (yMini - prevPos < prevPos)
                    {
                        target = yMini;
                    }
                    else
                    {
                        target = yFull;
                    }
                    break;
            }

            targetPosition = new Vector3(0, target,0);
            timer = 0.0f;
            if (animateTransition)
            {
                // Duration scales with the distance still to cover. Moving from yMini to hidden
                // takes 1.0 * (1256 - 1120) / 1256, about 0.11 s. Case 3 always takes the else
                // branch, even when it snaps to mini.
                if (i == 0 || i == 1)
                {
                    transitionTimer = transitionTimeDefault * ((yHide - prevPos) / yHide);
                }
                else
                {
                    transitionTimer = transitionTimeDefault * (prevPos / yHide);
                }
            }
            else
            {
                // With a zero timer the float division in Update yields infinity, so the panel
                // reaches the target on the next frame.
                transitionTimer = 0.0f;
            }
        }

        private void Update()
        {
            // Lerp runs while timer is below 1. After that the position is written exactly once,
            // so the exact float compares below can match.
            if (timer < 1.0f)
            {
                dialogScreen.transform.localPosition = Vector3.Lerp(startPosition, targetPosition, timer);
                timer += Time.deltaTime / transitionTimer;
            }
            else if (dialogScreen.transform.localPosition != targetPosition)
            {
                dialogScreen.transform.localPosition = (targetPosition);
            }
            // Scrolling is allowed only when the panel rests exactly at yFull, not while it slides
            // there.
            canScroll = (dialogScreen.transform.localPosition.y == yFull);
        }


        //Message Controllers**********************

        public string[] PuzzleComplete(string[] pointsMessages)
        {
            int puzzleNumber = GameManager.control.currentPuzzle;
            // This must run before the total is read below, so the total includes this level.
            int points = PlayerData.control.GivePoints();
            
            pointsMessages[0] = "Points: " + points.ToString("n0"); //Shows the points gotten from the level completion

            if (GameManager.control.sectionExit)//Preps points for end of section UI.
            {
                
                
                // Assumes a section is six networks ending at this one. For example, puzzle 12
                // gives "(Networks 7-12)".
                pointsMessages[3] = "(Networks " + (puzzleNumber - 5) + "-" + puzzleNumber + ")";//Range of networks in the section.
                pointsMessages[1] = "Total Points: " + PlayerData.control.points.ToString("n0");//Total saved points.
                // The total already includes this level's points, so the earlier total is total
                // minus points. For example, 1,800 - 300 gives "1,500 + 300 = 1,800". "n0" adds
                // thousands separators and no decimals.
                pointsMessages[2] = "Points: " + (PlayerData.control.points - points).ToString("n0") + " + " + points.ToString("n0") + " = " + PlayerData.control.points.ToString("n0");//Updated points.
            }
            
            return pointsMessages;
        }

        public void ResetUI()
        {
            movesText.color = promptTextColor;
            puzzleNameText.color = promptTextColor;
            ShowButtons(true, false, false);
        }

        public void MoveNotification(bool useMove, Vector3 nodePosition)//Pulls up the notice that a move has been used or gotten.
        {
            GameObject movenotice = Instantiate(moveNoticeTemplate, nodePosition, moveNoticeTemplate.transform.rotation) as GameObject;
            // Passing true keeps the world position from the node. Scale and z are then reset so
            // the notice sits flat at normal size.
            movenotice.transform.SetParent(moveNotices.transform, true);
            RectTransform rectTransform = movenotice.GetComponent<RectTransform>();
            rectTransform.localScale = new Vector3(1, 1, 1);
            rectTransform.anchoredPosition3D = new Vector3(rectTransform.anchoredPosition3D.x, rectTransform.anchoredPosition3D.y,0);
            movenotice.GetComponent<MoveNotice>().DisplayMove(useMove);
            if (useMove)
            {
                hudAnimator.SetTrigger("MoveUsed");
            }
            else
            {
                hudAnimator.SetTrigger("MoveGained");
            }
        }

        public void UpdateNodeLabels()
        {
            for (int i = 0; i < PuzzleManager.control.graph.nodes.Count; i++)
            {
                PuzzleManager.control.graph.nodes[i].UpdateNodeLabels();
            }
        }
        public void HighlightNode(int position)
        {
            for (int i = 0;i< PuzzleManager.control.graph.nodes.Count;i++)
            {
                // A position outside the node range leaves every label white, for example -1.
                if (i == position)
                {
                    PuzzleManager.control.graph.nodes[i].nodeLabel.GetComponent<Text>().color = Color.yellow;
                }
                else
                {
                    PuzzleManager.control.graph.nodes[i].nodeLabel.GetComponent<Text>().color = Color.white;
                }
            }
        }

        /// <summary>
        /// Exact compare. This is true only after a slide to mini has finished.
        /// </summary>
        public bool MiniDialog()
        {
            return dialogScreen.transform.localPosition.y == yMini;
        }
}

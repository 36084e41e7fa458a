using UnityEngine;
using System.Collections.Generic;

// Implementaiton of TutorialPuzzle's with only a puzzle number and an associated list of IndicatorEvents
public class TutorialIndicator : MonoBehaviour {
    public bool tutorialActive; //used to enable/diable the tutorial mechanic in editor



	private List<TutorialPuzzle> tutorialPuzzles;
    private TutorialText upperText;
    private TutorialText lowerText;
    private GameObject arrow;
    private SpriteRenderer arrowSprite;

    // variables for arrow animation
    private GameObject targetNode;
    private Vector3 startPosition;
    private Vector3 targetPosition;
    private float timer;
    private float movementLength = 1f; // how many units the arrow will move
    private float transitionTimer = 1.5f; // how long the transition will take

    void Awake() {
        upperText = GameObject.Find("UpperText").GetComponent<TutorialText>();
        lowerText = GameObject.Find("LowerText").GetComponent<TutorialText>();

        arrow = GameObject.Find("Arrow");
        arrowSprite = arrow.GetComponent<SpriteRenderer>();

        TutorialPuzzleLoad();
    }

    void Update() {
        // The arrow is animated only while an indicator is active, events are allowed, and a
        // target was found.
        if (GameManager.control.isIndicatorActive 
            && GameManager.control.readyForIndicatorEvents
            && targetNode != null) { //if an Indicator exists and targetNode exists
            ArrowAnimation();
        }
    }

    // Clears any tutorial displays
    void ClearDisplay() {
        upperText.SetText(string.Empty);
        lowerText.SetText(string.Empty);
        arrowSprite.enabled = false;
        GameManager.control.isIndicatorActive = false;
    }
    //finds the proper IndicatorEvent to display based on a puzzleNumber, the current score and the tap state of a puzzle
    public void IndicatorSearch(int puzzleNumberOne, int score, int solution) {
        // clear the display of any previous tutorial indicators
        ClearDisplay();

        // search our predefinded list of puzzles to find one which matches our current puzzle number
        for (int i = 0; i < tutorialPuzzles.Count; i++) {
            if (puzzleNumberOne == tutorialPuzzles[i].puzzleNumber) {
                string tempString = tutorialPuzzles[i].IndicatorUpdate(score, solution);
                if (!string.IsNullOrEmpty(tempString)) {
                    targetNode = GameObject.Find(tempString);
                    arrowSprite.enabled = true;
                    // -1 tells ArrowAnimation to take the target's position before moving.
                    timer = -1;
                }
                Debug.Log("IndicatorEvent active now true");
                GameManager.control.isIndicatorActive = true;
                // Setting i past the end stops the loop after the first puzzle that matches.
                i = tutorialPuzzles.Count; // break out of loop if we found the puzzle
            }
        }
    }
    //Allows Indicator events to display
    public void Show(){
        GameManager.control.readyForIndicatorEvents = true;
    }
    //hides indicator events
    public void Hide(){
        //removing color/canceling animations
        upperText.SetColor(Color.clear);
        lowerText.SetColor(Color.clear);
        arrowSprite.color = Color.clear;

        GameManager.control.readyForIndicatorEvents = false;

    }
    //Used to reset an Indicator//currently used for tests, and should be used if the game is reset.
    public void IndicatorReset(int puzzleNumberOne){
        for (int i = 0; i < tutorialPuzzles.Count; i++) {
            if(puzzleNumberOne == tutorialPuzzles[i].puzzleNumber){
                tutorialPuzzles[i].Reset();
            }
        }
    }
    // Animation for the arrow
    void ArrowAnimation() {
        arrowSprite.color = Color.white;
        //Update position
        if (GameManager.control.puzzleTransitionComplete) {
            // The timer runs from 0 to 1 as the Lerp fraction; each leg takes transitionTimer
            // seconds, 1.5 for the 1 unit of movement.
            if (timer == -1) { // initialize everything
                startPosition = targetNode.transform.position;
                targetPosition = new Vector3(startPosition.x, startPosition.y - movementLength, 0);
                timer = 0;
            } else if (timer < 1) {
                arrow.transform.position = Vector3.Lerp(startPosition, targetPosition, timer);
                timer += Time.deltaTime/transitionTimer; // readjust based on actual time not frame rate
            } else {
                // swap positions over and start again
                arrow.transform.position = targetPosition;
                // Start and end are swapped so the arrow bobs back and forth.
                targetPosition = startPosition;
                startPosition = arrow.transform.position;
                timer = 0;
            }
        } else {
            // Until the puzzle transition is done, the arrow follows the node without animating.
            arrow.transform.position = targetNode.transform.position;
        }

    }

    //Loads each of the puzzles into this class
    void TutorialPuzzleLoad() {

        tutorialPuzzles = new List<TutorialPuzzle>();
        TutorialIndicatorData td = new TutorialIndicatorData();

        // Puzzle 1
        tutorialPuzzles.Add(new TutorialPuzzle(1, td.Puzzle1(), upperText, lowerText, arrow));

        // Puzzle 2
        tutorialPuzzles.Add(new TutorialPuzzle(2, td.Puzzle2(), upperText, lowerText, arrow));

        // Puzzle 3
        tutorialPuzzles.Add(new TutorialPuzzle(3, td.Puzzle3(), upperText, lowerText, arrow));

        // Puzzle 13
        tutorialPuzzles.Add(new TutorialPuzzle(13, td.Puzzle13(), upperText, lowerText, arrow));

        // Puzzle 37
        tutorialPuzzles.Add(new TutorialPuzzle(37, td.Puzzle37(), upperText, lowerText, arrow));
        
        // Puzzle 73
        tutorialPuzzles.Add(new TutorialPuzzle(73, td.Puzzle73(), upperText, lowerText, arrow));

        // Puzzle 74
        tutorialPuzzles.Add(new TutorialPuzzle(74, td.Puzzle74(), upperText, lowerText, arrow));
    }
}

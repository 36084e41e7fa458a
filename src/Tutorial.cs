using UnityEngine;
using System.Collections.Generic;



// Class which contains a puzzle number (must be in range of loaded puzzles), 
// and a list of corresponding tutorial events
public class TutorialPuzzle {
    public int puzzleNumber;
    private List<IndicatorEvent> indicatorEvents;
    private TutorialText upperText;
    private TutorialText lowerText;
    private GameObject arrow;

    // Set all variables from our custom class
    public TutorialPuzzle(int pN, List<IndicatorEvent> iE, TutorialText uT, TutorialText lT, GameObject a) {
        puzzleNumber = pN;
        indicatorEvents = iE;
        upperText = uT;
        lowerText = lT;
        arrow = a;
    }

    // Checks if our score matches any of the events in the list of indicatorEvent list (this list only has scores on the major pivot points)
    public string IndicatorUpdate(int score, int solution) {
        // Stays null if no event matches the score, which IndicatorSearch treats as having no
        // arrow.
        string targetNode = null;
        bool readyToReset = false;
        for (int i = 0; i < indicatorEvents.Count; i++) {
            // Several events may share a score; the last match wins.
            if (indicatorEvents[i].score == score) {
                // if we have a score match, then try to get the targetNode
                targetNode = indicatorEvents[i].IndicatorDisplay(upperText, lowerText, arrow);
                //once we hit a correct score, we know not to reset the rest of our list of events.
                readyToReset = true;

            } else if(readyToReset && targetNode.Length <= 0){               //if we didn't ge  a targetNode and the
                indicatorEvents[i].eventCycle = 0;                          //readyToReset bool is true,we reset this indicatorEvents
            }                                                               //eventCycle to avoid loops with tutorials
        }
        return targetNode;
    }
    //used to reset Indicator events
    public void Reset(){
        for(int i = 0; i < indicatorEvents.Count; i++){
            indicatorEvents[i].eventCycle = 0;
        }
    }
}
// Class which has a score to trigger on, and a list of event details (which eventDetail to use is based on solution)
public class IndicatorEvent {
    public int score;
    public List<EventDetails> eventDetails;
    public int eventCycle;

    //initialize the indicatorEvent with a score and a list of eventDetails (determined by solution)
    public IndicatorEvent(int s, List<EventDetails> eDetails) {
        score = s;
        eventDetails = eDetails;
    }

    //each indicatorEvent can have multiple eventDetails, this allows for Indicator continuation if  
    //a different score occurred before the previous EventDetail was fulfilled. Example: A tutorial requires 
    //the player to tap node 1 for an event, before going on to display a new event, but the player taps node 2
    //which moves them onto another event, the events before it can be fulfilled by getting a score again.
    public string IndicatorDisplay(TutorialText upperText, TutorialText lowerText, GameObject arrow) {
        
        // Clamps so that once every detail is used, the last one is shown again.
        if(eventCycle >= eventDetails.Count){
            eventCycle = eventDetails.Count-1; //removing last invalid eventCycle int
        }

        // On a failed puzzle, a detail whose winState is not the current game-over state shows a
        // reaction instead of a hint.
        if (eventDetails[eventCycle].winState != GameManager.control.isGameOver &&
            GameManager.control.puzzleFail) { //no sense in indicating wins on lose

            //Show correct text (game end)
            GraphicsSystemControl.control.dialogManager.ReactionPost((int)GameManager.DialogReaction.FAIL);
            return string.Empty; //don't allow arrow animation

        }
        //update Text/Arrow
        upperText.SetText(eventDetails[eventCycle].upperText);
        lowerText.SetText(eventDetails[eventCycle].lowerText);
        PuzzleManager.control.graph.LockAllBut(eventDetails[eventCycle].targetNode);

        //animate Arrow to targetNode (variable Returned)
        string targetNodeString = eventDetails[eventCycle].targetNode;

        // Each showing moves to the next detail, so repeats of the same score step through the
        // list.
        eventCycle ++; //allows display to check another event if current event detail is not met

        return targetNodeString;
    }
}

// Class which has information about a target node for an indicator to go to, as well as text to display
public class EventDetails {
    public string targetNode;
    public string upperText;
    public string lowerText;
    /// <summary>
    /// Compared against isGameOver; the detail is shown when the two match, or when the puzzle has
    /// not failed.
    /// </summary>
    public bool winState; // if the display should always happen, or if it should only happen before the game is won (true for games over)

    public EventDetails(string tN, string tT, string bT, bool win = false) {
        targetNode = tN;
        upperText = tT;
        lowerText = bT;
        winState = win;
    }
}

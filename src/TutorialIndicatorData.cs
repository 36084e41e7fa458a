/*
 * Supplies fixed tutorial scripts for particular puzzles. Each PuzzleN method builds and returns a
 * list of IndicatorEvent objects. Each event holds an integer and an ordered list of EventDetails,
 * which carry node name, top text, bottom text and an optional flag. In every method the event
 * numbers run 0, 1, 2… in list order. The only detail given the fourth argument true is the last
 * detail of the final event. The two fields are scratch storage that each method overwrites.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialIndicatorData
{
    /// <summary>
    /// Each PuzzleN method replaces this field with a new list and returns it. Calling another
    /// method later does not alter a list already returned.
    /// </summary>
    List<IndicatorEvent> events;
    /// <summary>
    /// A new list is assigned before each event is built, so no two events receive the same list
    /// object.
    /// </summary>
    List<EventDetails> eventDetails;

    public TutorialIndicatorData(){}

    /// <summary>
    /// Three events. Only this script names target nodes; every other method passes empty node
    /// names. Events 1 and 2 each carry two details in order.
    /// </summary>
    public List<IndicatorEvent> Puzzle1()
    {
        events = new List<IndicatorEvent>();

        // Arguments are the target node name, top text and bottom text; an empty node name
        // leaves the hint without a node target.
        EventDetails puzzleStart = new EventDetails("Node_012","Each node shows its number of hidden connections","Tap the node to reveal its connections");

        // Without this reassignment, later Add calls would go into the list already passed to an
        // earlier event.
        eventDetails = new List<EventDetails>();
        eventDetails.Add(puzzleStart);

        IndicatorEvent indi = new IndicatorEvent(0, eventDetails);

        events.Add(indi);

        EventDetails detail1 = new EventDetails("Node_025","The numbers decrease as connections are found","Tap the next node to reveal its connections");
        EventDetails detail2 = new EventDetails("Node_016","Good job! Let's pick a better one","Tap the node to complete the network");

        eventDetails = new List<EventDetails>();
        eventDetails.Add(detail1);
        eventDetails.Add(detail2);

        indi = new IndicatorEvent(1, eventDetails);

        events.Add(indi);

        EventDetails puzzleComplete1 = new EventDetails("Node_025","Oops! We ran out of moves!","Tap the node again to undo the move");
        // Empty node name and bottom text, with only the top text and the true flag set.
        EventDetails puzzleComplete2 = new EventDetails("","Well done!","",true);

        eventDetails = new List<EventDetails>();
        eventDetails.Add(puzzleComplete1);
        eventDetails.Add(puzzleComplete2);

        indi = new IndicatorEvent(2, eventDetails);

        events.Add(indi);

        return events;
    }

    /// <summary>
    /// Three events, all without node targets.
    /// </summary>
    public List<IndicatorEvent> Puzzle2()
    {
        events = new List<IndicatorEvent>();

        // Only bottom text is set; the top line is empty.
        EventDetails d1 = new EventDetails("","","Give it a try, find the connections");

        eventDetails = new List<EventDetails>();
        eventDetails.Add(d1);

        IndicatorEvent indi = new IndicatorEvent(0, eventDetails);

        events.Add(indi);

        // Top text explains the rule and bottom text gives the action.
        EventDetails detail1 = new EventDetails("","Each node left has 1 connection, they must be connected","Tap either to complete the network");

        eventDetails = new List<EventDetails>();
        eventDetails.Add(detail1);

        indi = new IndicatorEvent(1, eventDetails);

        events.Add(indi);

        EventDetails puzzleComplete2 = new EventDetails("","Well done!","",true);

        eventDetails = new List<EventDetails>();
        eventDetails.Add(puzzleComplete2);

        indi = new IndicatorEvent(2, eventDetails);

        events.Add(indi);

        return events;
    }

    /// <summary>
    /// Four events. Events 0–2 each end with the same "Ok, you get that move back" detail. In
    /// events 1 and 2 the first detail is entirely empty strings.
    /// </summary>
    public List<IndicatorEvent> Puzzle3()
    {
        events = new List<IndicatorEvent>();

        EventDetails d1 = new EventDetails("","Moves are limited","Find all the connections in 3 moves");
        EventDetails d2 = new EventDetails("","Ok, you get that move back","");

        eventDetails = new List<EventDetails>();
        eventDetails.Add(d1);
        eventDetails.Add(d2);

        IndicatorEvent indi = new IndicatorEvent(0, eventDetails);

        events.Add(indi);

        // All-empty detail: no node, no top text, no bottom text.
        EventDetails d4 = new EventDetails("","","");
        EventDetails d5 = new EventDetails("","Ok, you get that move back","");

        eventDetails = new List<EventDetails>();
        eventDetails.Add(d4);
        eventDetails.Add(d5);

        indi = new IndicatorEvent(1, eventDetails);

        events.Add(indi);

        EventDetails d6 = new EventDetails("","","");
        EventDetails d7 = new EventDetails("","Ok, you get that move back","");

        eventDetails = new List<EventDetails>();
        eventDetails.Add(d6);
        eventDetails.Add(d7);

        indi = new IndicatorEvent(2, eventDetails);

        events.Add(indi);

        EventDetails puzzleComplete2 = new EventDetails("","Well done!","",true);

        eventDetails = new List<EventDetails>();
        eventDetails.Add(puzzleComplete2);

        // Number 3 follows the three events above.
        indi = new IndicatorEvent(3, eventDetails);

        events.Add(indi);

        return events;
    }

    /// <summary>
    /// Two events: a rule introduction, then the closing flagged detail.
    /// </summary>
    public List<IndicatorEvent> Puzzle13()
    {
        events = new List<IndicatorEvent>();

        EventDetails d1 = new EventDetails("","SUPER NODES","Super nodes toggle all nodes they're connected to");

        eventDetails = new List<EventDetails>();
        eventDetails.Add(d1);

        IndicatorEvent indi = new IndicatorEvent(0, eventDetails);

        events.Add(indi);

        EventDetails puzzleComplete = new EventDetails("","Well done!","",true);

        eventDetails = new List<EventDetails>();
        eventDetails.Add(puzzleComplete);

        indi = new IndicatorEvent(1, eventDetails);

        events.Add(indi);

        return events;
    }

    /// <summary>
    /// Four events. Events 1 and 2 each hold a single all-empty detail between the introduction and
    /// the closing flagged detail.
    /// </summary>
    public List<IndicatorEvent> Puzzle37()
    {
        events = new List<IndicatorEvent>();

        EventDetails detail1 = new EventDetails("","BLOCKING NODES","Blocking nodes will lock all connected nodes - think ahead!");

        eventDetails = new List<EventDetails>();
        eventDetails.Add(detail1);

        IndicatorEvent indi = new IndicatorEvent(0, eventDetails);

        events.Add(indi);

        EventDetails detail2 = new EventDetails("","","");

        eventDetails = new List<EventDetails>();
        eventDetails.Add(detail2);

        indi = new IndicatorEvent(1, eventDetails);

        events.Add(indi);

        EventDetails detail3 = new EventDetails("","","");

        eventDetails = new List<EventDetails>();
        eventDetails.Add(detail3);

        indi = new IndicatorEvent(2, eventDetails);

        events.Add(indi);

        EventDetails puzzleComplete2 = new EventDetails("","Well done!","",true);

        eventDetails = new List<EventDetails>();
        eventDetails.Add(puzzleComplete2);

        indi = new IndicatorEvent(3, eventDetails);

        events.Add(indi);

        return events;
    }

    /// <summary>
    /// Three events. Here the flagged closing detail carries bottom text instead of the usual top
    /// "Well done!".
    /// </summary>
    public List<IndicatorEvent> Puzzle73()
    {
        events = new List<IndicatorEvent>();

        EventDetails detail1 = new EventDetails("","YIN/YANG NODES","Yin/Yang nodes toggle their opposite type");

        eventDetails = new List<EventDetails>();
        eventDetails.Add(detail1);

        IndicatorEvent indi = new IndicatorEvent(0, eventDetails);

        events.Add(indi);

        EventDetails detail2 = new EventDetails("","","");

        eventDetails = new List<EventDetails>();
        eventDetails.Add(detail2);

        indi = new IndicatorEvent(1, eventDetails);

        events.Add(indi);

        // Text in the bottom slot, with the true flag.
        EventDetails detail3 = new EventDetails("","","Simple right?",true);

        eventDetails = new List<EventDetails>();
        eventDetails.Add(detail3);

        indi = new IndicatorEvent(2, eventDetails);

        events.Add(indi);

        return events;
    }

    /// <summary>
    /// Two events. The closing detail is built inline.
    /// </summary>
    public List<IndicatorEvent> Puzzle74()
    {
        events = new List<IndicatorEvent>();

        EventDetails detail1 = new EventDetails("","YIN/YANG NODES","One Yin/Yang node will toggle ALL of its opposites, give it a try");

        eventDetails = new List<EventDetails>();
        eventDetails.Add(detail1);

        IndicatorEvent indi = new IndicatorEvent(0, eventDetails);

        events.Add(indi);

        eventDetails = new List<EventDetails>();
        eventDetails.Add(new EventDetails("","Well done!","",true));

        indi = new IndicatorEvent(1, eventDetails);

        events.Add(indi);

        return events;
    }
}

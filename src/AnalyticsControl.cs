using UnityEngine;

/// <summary>
/// Persistent singleton; every event goes through LogEvent so categories stay uniform.
/// </summary>
public class AnalyticsControl : MonoBehaviour {

	public static AnalyticsControl control;	//For code readability, use AnalyticsControl.control.
	public GoogleAnalyticsV3 googleAnalytics;
	public bool analyticsActive;
	public string buildKeyword = "null";
	public string achievementKeyword = "null";

	void Awake(){
		//Set up level control
		if (control == null){
			DontDestroyOnLoad(gameObject);	//Do not destroy this object when we load a new scene
			control = this;
		} else if (control != this){
			Destroy(gameObject);	//Only one instance allowed
			return;
		}
	}

	//Generalized function for logging events
	//For readability and uniformity of the analytics categories, all event logs should use this function
	private void LogEvent(string category, string action, string label, long value, string keyword){
		// With analytics off, nothing is sent from any public method.
		if (!analyticsActive){ return; }

		//Default to unlisted device string
		string deviceString = "Other";
		// The device string is always Android or Amazon; the "Other" default is overwritten.
		deviceString = "Android";
		if (GameManager.control.amazonBuild){ deviceString = "Amazon"; }
		if (googleAnalytics != null){
			//Concatenate a keyword into the category string
			googleAnalytics.LogEvent(keyword+"-"+deviceString+"-"+category, action, label, value);
		}
	}

	//Analyze data for Data Visualization
	public void PuzzlePlayComplete(string puzzleName, int score){
		//No Dependences on this function
		//Send event for puzzle completion
		string puzzleString = GameManager.control.currentPuzzle + ": " + puzzleName + " (In-" + score + ")";
		LogEvent("Puzzle Data", puzzleString, "Solved", 1, buildKeyword);
	}

	//Analyze data for Data Visualization
	public void PuzzleDifficulty(string puzzleName, int totalGameEdges, float puzzleTimer, int nResets, int nDifficultyUndos, int score){
		//Calculate Edges Per Seconds Metric (EPS) to segment difficulty by
		long edgesPerSecond = (long)(totalGameEdges / puzzleTimer * 1000.0f);
		string puzzleString = GameManager.control.currentPuzzle + ": " + puzzleName + " (In-" + score + ")";
		//For zero-event puzzles, send zero-value metric
		if (score <= 1){ edgesPerSecond = 0; }
		//EPS Category
		LogEvent("Puzzle Data", puzzleString, "EPS", edgesPerSecond, buildKeyword);

		//nResets
		LogEvent("Puzzle Data", puzzleString, "nResets", nResets, buildKeyword);
		//nDifficultyUndos
		LogEvent("Puzzle Data", puzzleString, "nDifficultyUndos", nDifficultyUndos, buildKeyword);
	}

	//Analyze data for Data Visualization
	public void PuzzleSolution(string puzzleName){
		//No Dependences on this function
		string puzzleString = GameManager.control.currentPuzzle + ": " + puzzleName;
		LogEvent("Puzzle HELP", puzzleString, "Solution Lookup", 1, buildKeyword);
	}

	//Analyze data for Data Visualization
	public void PuzzleSkip(string puzzleName){
		//No Dependences on this function
		string puzzleString = GameManager.control.currentPuzzle + ": " + puzzleName;
		LogEvent("Puzzle HELP", puzzleString, "Puzzle Skip", 1, buildKeyword);
	}

	//Analyze data for Data Visualization
	public void Achievement(int currentPuzzle, int maxPuzzleCompleted, string achievementName){
		//No Dependences on this function
		//Action - Current Puzzle
		//Label - Name of Achievement
		//Metric Value - Max Puzzle Completed
		LogEvent("Achievement Data", "Current Puzzle: " + currentPuzzle, achievementName, maxPuzzleCompleted, achievementKeyword);
	}

	//Analyze data for Data Visualization
	public void MinSolutionError(string puzzleName, int movesLeft){
		//No Dependences on this function
		string puzzleString = puzzleName + ": (Moves Left " + movesLeft + ")";
		LogEvent("Solution Error", puzzleString, "Found Better", 1, buildKeyword);
	}

	//Exposure for survey
	public void SurveyData(string category, string action, string label, long value){
		LogEvent(category, action, label, value, buildKeyword);
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Persistent singleton driving puzzle flow, scores, resets, skips and scene loads.
/// </summary>
public class GameManager : MonoBehaviour {
	//Order the Scene Navigation
	//Doubles as Actual Scene Count
	public enum SceneNav { LAUNCH_MENU, CHAPTER_1, CHAPTER_2, CHAPTER_3, CHAPTER_4, CHAPTER_5, CHAPTER_6, CHAPTER_S, LEVEL_SELECT, ACHIEVEMENT_MENU, SECRET_MENU, CREDITS_MENU, MAIN_MENU }	//Using scene count doubles as addressing
	//Interface lock: everything, nothing, or the one focus a chapter dialog names
	public enum Locking { ALL = -2, ANONE = -1, NODE = 0, NEXT = 1, RESET = 2, DIALOG = 3 }
	//Cases of UIManager.SetDialogState
	public enum DialogState { CLOSE = 1, OPEN = 2, HOLD = 3 }
	//States of SetGameState
	public enum PuzzleState { PLAY = 1, RESULT = 2 }
	//Indices of DialogManager's reaction list
	public enum DialogReaction { LOCKED = 2, FAIL = 4 }

	//Control
	public static GameManager control;	//For code readability, use GameManager.control.
	public bool amazonBuild;

	//Game Configuration
	public string helpURL;
	public string twitterURL;
	public string iOSURL;
	public string androidURL;
	public string amazonURL;
	public bool hintsActive;
	public int puzzlesPerSeciton;
	public int sectionsPerChapter;
	public int skipFails;
	public int sectionUnlockAt;
	public int skipsPerChapter;

	[HideInInspector]
	public int currentPuzzle;
	[HideInInspector]
	public bool collectAnalytics;
	[HideInInspector]
	public int totalPuzzles;
	[HideInInspector]
	public int puzzlePerChapter;
	[HideInInspector]
	public bool sectionExit;
	[HideInInspector]
	public bool levelUnlock;

	//Tutorial Manager
	[HideInInspector]
	public TutorialManager tutorialManager;

	[HideInInspector]
	public bool isIndicatorActive;
	[HideInInspector]
	public bool readyForIndicatorEvents;

	[HideInInspector]
	public bool isSolved;
	[HideInInspector]
	public bool isGameOver;
	[HideInInspector]
	public int score;

	//Transition
	[HideInInspector]
	public bool puzzleTransitionComplete;
	[HideInInspector]
	public bool puzzleFail;

	//Data management
	private bool isBonusPuzzle;			//True when your are in the bonus puzzle area
	private FrameCapture screenCapture; // References the master camera script

	//Puzzle completion data
	private int nDifficultyResets;
	private int nDifficultyUndos;
	private float puzzleTimer;
	private bool timerOn;
	private int stateManager;
	private bool beenReset;

	//Hack Scene
	//HackScreen control, ChapterCompletion delay
	public int nonPuzzleScenes = 2;

	//******************************************************************************************
	//Inter-Scene Methods
	void Awake () {
		//Set up level control
		if (control == null){
			DontDestroyOnLoad(gameObject);	//Do not destroy this object when we load a new scene
			control = this;	//GameManager.control
		} else if (control != this){
			// After Destroy the rest of Awake still runs on this duplicate, and LoadDisplay goes
			// through control, the surviving instance.
			Destroy(gameObject);	//Only one Game Manager allowed
		}

		//Load Data
		totalPuzzles = Puzzles.puzzles.Length;
		// Used by PuzzlePositions and SectionProgress, so both config fields must be set before
		// Awake.
		puzzlePerChapter = sectionsPerChapter * puzzlesPerSeciton;
		tutorialManager = new TutorialManager();

		//Hide the level until loaded
		control.LoadDisplay(false);
	}

	//App "Back" Button - Used by Android device
	void Update(){
		if (!isSolved && timerOn){
			puzzleTimer += Time.deltaTime;
		}

		if (tutorialManager.tutorialSystemActive) {
			tutorialManager.CheckRelease(stateManager);
		}

		//Check if the "back button" is pressed, invoke feature
		if (Input.GetKeyDown(KeyCode.Escape)){
			BackButton();
		}
	}

	//Game Scene Navigation
	public void BackButton(){
		int cLevel = Application.loadedLevel;
		int lPuzzle = currentPuzzle;
		//Check level boundaries
		if (lPuzzle < 1 || lPuzzle > (int)Puzzles.PuzzleNavOne.LAST_CORE_PUZZLE){
			lPuzzle = PlayerData.control.currentCompleted + 1;
		}

		// Scenes 0..7 are the launch menu and chapters, where back quits; 8..11 are menus
		// returning to the main menu; from 12 it returns to a puzzle.
		if (cLevel <= (int)SceneNav.CHAPTER_S){
			//Quit App
			Application.Quit();
		} else if (cLevel < (int)SceneNav.MAIN_MENU){
			//Return to Main Menu	//Should be scene 12
			LoadScene((int)SceneNav.MAIN_MENU);
		} else {
			if (lPuzzle > (int)Puzzles.PuzzleNavOne.LAST_CORE_PUZZLE){
				lPuzzle = (int)Puzzles.PuzzleNavOne.LAST_CORE_PUZZLE;
			}

			//Return to last played puzzle
			LoadPuzzle(lPuzzle);
		}
    }

	//Initialize the next level scene
	public void LoadScene(int scene){
		LoadDisplay(true);
		Application.LoadLevel(scene);
	}

	//Initialize the next puzzle scene
	public void LoadPuzzle(int puzzleNumberOne){
		LoadDisplay(true);
		currentPuzzle = puzzleNumberOne;
		// Index 3 of PuzzlePositions is the chapter, used as scene index, so chapter scenes 1..6
		// follow the enum.
		Application.LoadLevel(PuzzlePositions(puzzleNumberOne)[3]); // 3 = chapter #
	}

	//Hide or show game components
	void LoadDisplay(bool show){
		SpriteRenderer[] setRenderer = gameObject.GetComponentsInChildren<SpriteRenderer>();

		for (int i = 0; i < setRenderer.Length; i++){
			setRenderer[i].enabled = show;
		}
	}

	//Two-Part Scene Load
	//Called upon completion of node creation in NodeSpawner.cs
	public void GraphSetupComplete(){
		// True when the puzzle is the last of its section within the chapter.
		sectionExit = SectionProgress() == PuzzlePositions(currentPuzzle)[1];
		isGameOver = false;
		isSolved = false;

		nDifficultyResets = 0;
		nDifficultyUndos = 0;
		puzzleTimer = 0.0f;
		timerOn = false;

		//Default state when spawning in puzzle prior to transitioning to game interface
		score = 0;

		isIndicatorActive = false;
		readyForIndicatorEvents = false;

		screenCapture = GameObject.Find("MainCamera").GetComponent<FrameCapture>();

		// Load must precede the pData writes below or they would be overwritten.
		PlayerData.control.Load();

		//Set node count
		PlayerData.control.pData[currentPuzzle-1].puzzleNodes = PuzzleManager.control.graph.nodes.Count;

		//Reset player data if this is their first time playing
		PlayerData.control.pData[currentPuzzle-1].ZeroResetsUndos();

		// Puzzles above 216 are bonus puzzles and skip the chapter intro and exit setup.
		isBonusPuzzle = currentPuzzle > (int)Puzzles.PuzzleNavOne.LAST_CORE_PUZZLE;

		if (!isBonusPuzzle){
			PuzzleManager.control.graph.IntroPuzzle(); //Load Chapter Intro and current puzzle
			PuzzleManager.control.graph.ExitPuzzle();
		}

		GraphicsSystemControl.control.dialogManager.LoadChapterDialog();
		CheckPuzzleProgress();

		//Start the effects for the chapter
		GraphicsSystemControl.control.specialFXController.InitFX(PuzzleManager.control.graph.chapterIntro, PuzzleManager.control.graph.chapterExit);

		if (!PuzzleManager.control.graph.chapterIntro){
			// Without a chapter intro the puzzle is unlocked immediately; with one, state 1 is set
			// elsewhere.
			SetGameState((int)PuzzleState.PLAY);
		}
	}

	//Update the puzzle graph's state in reference to the game's goal
	void CheckPuzzleProgress(){
		int nEdgesCovered = PuzzleManager.control.graph.nEdgesCovered();
		bool complete = nEdgesCovered == PuzzleManager.control.graph.totalGameEdges;
		// Solution minus moves used; positive at completion means fewer moves than the stored
		// solution.
		int movesLeft = PuzzleManager.control.graph.solution - score;		//Totalevents - current events
		bool pendingMoves = PuzzleManager.control.graph.PendingMoves();

		isSolved = complete;
		isGameOver = isSolved && !pendingMoves;
		// Fail only when out of moves or nodes, nothing pending and not solved.
		puzzleFail = (movesLeft <= 0 || PuzzleManager.control.graph.NoAvailableNodes()) && !pendingMoves && !isSolved;

		GraphicsSystemControl.control.uiManager.tutorialIndicator.IndicatorSearch(currentPuzzle, score, PuzzleManager.control.graph.solution);
		GraphicsSystemControl.control.specialFXController.UpdateUI(nEdgesCovered, complete, movesLeft);

		GraphicsSystemControl.control.uiManager.UpdateNodeLabels();
		NodeHint();

		//Screen Capture for video
		screenCapture.MoveScreenCapture();

		//Activate Game Over behavior
		if(isGameOver){
			screenCapture.FinalScreenCapture();

			//Achievements - Golden Node
			AchievementManager.control.PuzzleEndAchievement(PuzzleManager.control.graph.goldenNodePuzzle, movesLeft);
		}

		GraphicsSystemControl.control.specialFXController.HackingAnimation(isGameOver, puzzleFail);

		//Control Flow: If Game Over --> update game state, analytics signal, save progress, advance puzzle
		if (isGameOver){
			SetGameState((int)PuzzleState.RESULT);
			PuzzleManager.control.graph.Hacked();
			CollectData();
			PlayerData.control.PuzzleWin(currentPuzzle - 1, puzzleTimer);
			PlayerData.control.Save();
			// Points to the next puzzle for loading; ResetPuzzle decrements it again when
			// replaying.
			currentPuzzle++;
		}
	}

	//Analytics Data Newtwork Click
	public void NodeToggle(bool selected){
		// The timer starts on the first tap, not on load.
		timerOn = true;
		CheckPuzzleProgress();
		//Only perform this check if the game isn't over
		if (!isGameOver && !puzzleFail){
			GraphicsSystemControl.control.specialFXController.NodeTap(selected);
		}
	}

	//Award or deduct points
	public void UpdateScore(int scoreInc, Vector3 nodePosition){
		//Both Update and Sandbox - Include the nodePosition argument
		score = score + scoreInc;
		GraphicsSystemControl.control.uiManager.MoveNotification(scoreInc == 1, nodePosition);
	}

	//Apply Node hints
	//Subscripts a node with the node with the smallest edge degrees that has uncovered edges
	void NodeHint(){
		List<int> uncoveredNodes = new List<int>();
		float minDegree = 0.0f;
		int dangleNode = -1;

		for (int i = 0; i < PuzzleManager.control.graph.nodes.Count; i++){
			// Step 2 treats any nonpositive minimum as unset, so the first node with a positive
			// average becomes the baseline.
			float childAvgDegree = PuzzleManager.control.graph.nodes[i].childAvgDegree;
			//1.) Remove all nodes with no edges
			bool hasEdges = PuzzleManager.control.graph.nodes[i].currentDegree > 0;
			//dangle node can ALWAYS be selected
			if (hasEdges){
				if (PuzzleManager.control.graph.nodes[i].dangleNode){
					dangleNode = i;
				}

				//2.) Set first valid node as minimum
				if (minDegree <= 0.0f){ minDegree = childAvgDegree; }

				//3.) Clear hint list when lower degrees are found
				if (childAvgDegree == minDegree) {	//3.1) Grab all minimum degree hints
					uncoveredNodes.Add(i);
				} else if (childAvgDegree < minDegree && childAvgDegree > 0.0f){		//3.2) New minimum that isn't zero
					uncoveredNodes.Clear();
					minDegree = childAvgDegree;
					uncoveredNodes.Add(i);
				}
			}
		}

		//4.) Grab the node with highest number of edges
		int highestNodeDegree = 0;
		int hintNode = 0;
		for (int i=0; i<uncoveredNodes.Count; i++){
			// Ties go to the later node; with an empty list hint node 0 is highlighted.
			if (PuzzleManager.control.graph.nodes[uncoveredNodes[i]].currentDegree >= highestNodeDegree){
				highestNodeDegree = PuzzleManager.control.graph.nodes[uncoveredNodes[i]].currentDegree;
				hintNode = uncoveredNodes[i];
			}
		}

		//5.) Apply hint color
		//Ensure the hint doesn't propagate to a solved puzzle
		if (!isGameOver && hintsActive){
			//Dangle node always takes precedence
			if (dangleNode > -1){
				GraphicsSystemControl.control.uiManager.HighlightNode(dangleNode);
			} else {
				GraphicsSystemControl.control.uiManager.HighlightNode(hintNode);
			}
		}
	}

	//Trigger appropriate UI and audio response
	//	0 - Start puzzle - knowledge blank
	//	1 - Intro Screen - unlock for player interaction
	//	2 - Puzzle Complete - Hide Icons, collect analytics, queue next level, autosave data (and resync w/ virtual cloud), record achievements
	//	3	- Puzzle failed - Release Reset button

 public void SetGameState(int state){
		//Don't display tutorial on success
		if (state == 3 && !isGameOver){
			return;
		}

		//Tutorial Manager - Instructions
		stateManager = state;
		int tutorialGroupIndex = -1;
		// After a reset no tutorial message is sent for state 3 and index -1 goes to
		// LockInterface.
		bool tutorialAvailable = (state == 3 && beenReset);

		if (!tutorialAvailable){
			tutorialGroupIndex = tutorialManager.StateMessage(state);
		}

		//Speech Bubble Interface Lockout - check if puzzle is at start or complete
		GraphicsSystemControl.control.uiManager.uiButtonFunctions.LockInterface(tutorialGroupIndex);

		//Game Backend Sounds and Animations - displaying puzzle, setting background, hacking sequence
		GraphicsSystemControl.control.specialFXController.DisplayPuzzle(state, isGameOver);
	}

	public void PuzzleTransitionStartTrigger(bool showingPuzzle){
		puzzleTransitionComplete = false;
	}

	//Animation Event - called from PuzzleMotion
	public void PuzzleTransitionStopTrigger(bool showingPuzzle){
		puzzleTransitionComplete = true;
	}

	//Animation Event - called from PuzzleMotion
	public void PuzzleTransition(){
		GraphicsSystemControl.control.specialFXController.PuzzleTransition(false);
	}

	//Access from StartMenu and EndPuzzle - non-persistent method calls need to exist somewhere
	public void RequestNextPuzzle(){
		if (isBonusPuzzle){
			Application.LoadLevel((int)SceneNav.SECRET_MENU);
		} else if (!PuzzleManager.control.graph.chapterExit){
			//Update the current puzzle tag
			LoadNextLevel();
		}
	}

	//Direct access from IrisCross animation event - trim the call stack
	public void LoadNextLevel(){
		//Load next scene
		if (currentPuzzle > (int)Puzzles.PuzzleNavOne.LAST_CORE_PUZZLE){  //prevent outofbounds index exception
            Destroy(BackgroundControl.control.gameObject);
            Destroy(GraphicsSystemControl.control.gameObject);
            Application.LoadLevel((int)SceneNav.CREDITS_MENU);
		} else {
			PuzzleManager.control.LoadPuzzle();
		}
	}

	//Dev tool
	public void DeveloperGameOver(){
			for (int i=0; i<PuzzleManager.control.graph.edges.Count; i++){
				PuzzleManager.control.graph.edges[i].covered = true;
			}

			//Accomidate for the goldenNode puzzle, make the edge count fit the text
			score = PuzzleManager.control.graph.solution;
		if (PuzzleManager.control.graph.goldenNodePuzzle){
			score --;
		}

		CheckPuzzleProgress();
        }

	//Use from end screen
	public void SkipPuzzle(){
		//Skip sequence call
		if (isBonusPuzzle){
			Application.LoadLevel((int)SceneNav.SECRET_MENU);
		} else {
			//Tag this skip
			PlayerData pData = PlayerData.control;
			// Records the skip and saves before advancing so the skip survives a quit.
			pData.pData [currentPuzzle - 1].SkipPuzzle();
			pData.Save();

			//Proceed to the next puzzle
			currentPuzzle++;
			if (PuzzleManager.control.graph.chapterExit){
				//Close out the menu
				isGameOver = true;
				if (!beenReset){
					tutorialManager.StateMessage(3);
				}

				GraphicsSystemControl.control.specialFXController.puzzleMotion.ShowPuzzle(false);
				GraphicsSystemControl.control.uiManager.Hacked();
			} else {
				GraphicsSystemControl.control.specialFXController.PuzzleTransition(true);
				LoadNextLevel();
			}
		}
	}

	//Hook from game canvas reset button
	public void ResetPuzzle(){
		//Record session reset
		beenReset = true;

		PuzzleManager.control.graph.StopHack();

		// A finished puzzle already advanced currentPuzzle, so it is stepped back before replay
		// and the run counters cleared.
		if (isGameOver){
			//Animate back into the puzzle
			//Close out the puzzle summary
			GraphicsSystemControl.control.specialFXController.DisplayPuzzle((int)PuzzleState.PLAY, true);
			GraphicsSystemControl.control.specialFXController.RemoveWinMessage(false);
			GraphicsSystemControl.control.uiManager.hudAnimator.SetBool("HUDTerminate", false);
			nDifficultyResets = 0;
			nDifficultyUndos = 0;
			timerOn = false;
			puzzleTimer = 0.0f;
			currentPuzzle--;
		} else {
			//1.) Do not reset or count this attempt if the player is already at the original state
			if (score > 0) {
				PlayerData.control.pData[currentPuzzle-1].MarkReset(); //Increase the puzzle resetCount
			}

			//2.) Prevent counting solved edge resets by counting only counting >1 point resets
			if (score > 1) {
				nDifficultyResets++;
			}
		}

		isGameOver = false;
		score = 0;
		PuzzleManager.control.graph.Reset();
		GraphicsSystemControl.control.uiManager.tutorialIndicator.IndicatorReset(currentPuzzle);

		CheckPuzzleProgress();

		//Animate Graph
		GraphicsSystemControl.control.specialFXController.ResetFX();

		//Reset the UI to the start
		GraphicsSystemControl.control.uiManager.ResetUI();
	}

	//Hook from game canvas undo button
	public void RecordUndo(bool difficultyUndo){
		PlayerData.control.pData[currentPuzzle-1].MarkUndo(); //Increase the puzzle undoCount

		if (difficultyUndo){
			// Only undos flagged as difficulty undos count toward analytics.
			nDifficultyUndos++;	//Only indicate undos that remove green edges
		}
	}

	//Send in data
	void CollectData(){
		//Tell GoogleAnalytics what puzzle was just completed
		string cPuzzle = Puzzles.PuzzleName(GameManager.control.currentPuzzle);
		AnalyticsControl.control.PuzzlePlayComplete(cPuzzle, score);

		//Send in current and difference
		if (PlayerData.control.pData[currentPuzzle-1].puzzleWins < 1){
			//Only tag puzzle difficulties if the player hasn't won this puzzle yet
			//Difficulty Stats
			AnalyticsControl.control.PuzzleDifficulty(cPuzzle, PuzzleManager.control.graph.totalGameEdges, puzzleTimer, nDifficultyResets, nDifficultyUndos, score);
		}
	}

	// Returns true if the next puzzle loaded will be the first puzzle of the section
	public bool SectionStart() {
		// True when currentPuzzle-1 is a multiple of the section size, e.g. 7 with 6 per section.
		float quotient = (currentPuzzle - 1)/(float)puzzlesPerSeciton;
		return ((int)quotient) == quotient;
	}

	// Returns the position of the current puzzle in the chapter, measured in sections
	float SectionProgress(){
		// Fractional sections, e.g. puzzle 12 in chapter 1 with 6 per section gives 2.0, equal to
		// its section index only at a section's last puzzle.
		float puzzleInChapter = currentPuzzle - (BackgroundControl.control.chapter - 1) * puzzlePerChapter;
		return puzzleInChapter / puzzlesPerSeciton;
	}

	// pOne: puzzle number, counting from 1
	// Returns {puzzle in section, section in chapter, puzzle in chapter, chapter}
	public int[] PuzzlePositions(int pOne){
		int chapter = Mathf.CeilToInt(pOne/(float)puzzlePerChapter);
		int section = Mathf.CeilToInt(pOne/(float)puzzlesPerSeciton);
		int sectionInChapter = section - (chapter - 1) * sectionsPerChapter;
		int puzzleInChapter = pOne - (chapter - 1) * puzzlePerChapter;
		// With 6 per section and 6 sections, puzzle 40 gives chapter 2, section 1, puzzle in
		// chapter 4, puzzle in section 4.
		int puzzleInSection = puzzleInChapter - (sectionInChapter - 1) * puzzlesPerSeciton;

		return new int[] {puzzleInSection, sectionInChapter, puzzleInChapter, chapter};
	}



	//Class handles the amount of showing and hiding of the hints that the player has
	public class TutorialManager{
		public bool tutorialSystemActive;

		//Send Tutorial Dialogues to Archaeologist
		public int StateMessage(int state){

			//Check end states first
			int tutorialGroupIndex = GraphicsSystemControl.control.dialogManager.BundleFinder(GameManager.control.currentPuzzle, state);
			
			//Reactivate the tutorial when a new chapter start puzzle is loaded
			if (PuzzleManager.control.graph.chapterIntro){
				tutorialSystemActive = true;
			}

			return tutorialGroupIndex;
		}

		public void CheckRelease(int stateManager){
			//Reactivate puzzle
			if (stateManager == 0 && GraphicsSystemControl.control.uiManager.MiniDialog()){
				GraphicsSystemControl.control.specialFXController.PlayPuzzle();
			}
		}
	}
}

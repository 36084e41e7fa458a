using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// Gets level information and updates the level select display screen

public class LevelSelectMenu : MonoBehaviour
{
	private List <LevelObject> levelObjects;
	private GameObject menuObjects;
	private GameObject[] goldenNodesObjects;
	private Text chapterTitle;
	private int currentChapter;
	public Sprite[] levelImages = new Sprite[3];


	// Make sure we don't leave any lingering UI objects
	void Awake()
	{
		// Removes persistent puzzle-scene objects so they are not carried into this menu.
		if(GraphicsSystemControl.control != null)
			Destroy(GraphicsSystemControl.control.gameObject);
		if(BackgroundControl.control != null)
			Destroy(BackgroundControl.control.gameObject);
	}

	// Need to provide a handle of re rendering the scene if we come from a different menu scene
	void Start()
	{
		// Loads the data for saved game progress
		PlayerData.control.Load();

		// Build a list of all level buttons
		levelObjects = new List<LevelObject>();
		goldenNodesObjects = new GameObject[GameManager.control.sectionsPerChapter];
		// Filled with sectionsPerChapter * puzzlesPerSeciton entries, so puzzlePerChapter must
		// equal that product.
		Button[] levelButtons = new Button[GameManager.control.puzzlePerChapter];
		Text[] levelTexts = new Text[GameManager.control.puzzlePerChapter];
		chapterTitle = GameObject.Find("ChapterText").GetComponent<Text>();
		int levelCounter = 0;
		string puzzleButton = "PuzzleButton_";
		string sectionNode = "SectionGoldenNode_";

		// Grab all buttons and wrap them in the level object
		for(int i=0;i<GameManager.control.sectionsPerChapter;i++)
		{
			// For example, section 2 gives "SectionGoldenNode_201", and its puzzle 3 gives
			// "PuzzleButton_203".
			string goldenNode = sectionNode + i + "01";
			goldenNodesObjects[i] = GameObject.Find(goldenNode);
			for(int j=0;j<GameManager.control.puzzlesPerSeciton;j++)
			{
				string buttonString = puzzleButton + i + "0" + j;
				levelButtons[levelCounter] = GameObject.Find(buttonString).GetComponent<Button>();
				levelTexts[levelCounter] = levelButtons[levelCounter].gameObject.transform.GetChild(0).GetComponent<Text>();
				LevelObject newLevelObject = new LevelObject(levelButtons[levelCounter],levelTexts[levelCounter]);
				levelObjects.Add(newLevelObject);
				levelCounter++;
			}
		}

		// -1 for the mod - 1 for the first scene offset
		if(GameManager.control.currentPuzzle>(int)Puzzles.PuzzleNavOne.LAST_CORE_PUZZLE)
			currentChapter = (PlayerData.control.currentCompleted-1)/GameManager.control.puzzlePerChapter;
		else
			currentChapter = (GameManager.control.currentPuzzle-1)/GameManager.control.puzzlePerChapter;

		// Update the scene for the current chapter (if chapter 1 complete and enter scene load chapter 2, etc)
		UpdateMenu(0);
	}

	// Load the current level - send to level manager
	public void LoadLevel(int position)
	{
		// The current chapter * level count = the first current level
		int nextLevel = position+(currentChapter*GameManager.control.puzzlePerChapter);

		// Also need +1 for offset to proper puzzle in game manager
		GameManager.control.LoadPuzzle(nextLevel+1);
	}

	// Updates the level display after finishing the current chapter
	public void UpdateMenu(int movement)
	{
		// movement is relative, and 0 just redraws the current chapter.
		currentChapter += movement;

		if(currentChapter>5)
			currentChapter = 5;
		else if(currentChapter<0)
			currentChapter = 0;

		switch(currentChapter)
		{
			case 0:
				chapterTitle.text = "Chapter 1: Rebirth";
				break;
			case 1:
				chapterTitle.text = "Chapter 2: Hungry Ghosts";
				break;
			case 2:
				chapterTitle.text = "Chapter 3: Call of the Siren";
				break;
			case 3:
				chapterTitle.text = "Chapter 4: The Sleeping Giant?";
				break;
			case 4:
				chapterTitle.text = "Chapter 5: The Great Library";
				break;
			case 5:
				chapterTitle.text = "Chapter 6: HE Knows When You're Awake";
				break;
		}
		// Update golden node and puzzle display
		LevelButtonUpdate(currentChapter);
		GoldenNodeDisplayUpdate(currentChapter);
	}

	// Sets the level button border color indicators
	void LevelButtonUpdate(int chapter)
	{
		int numInChapter = GameManager.control.puzzlePerChapter;
		for(int i=0;i<levelObjects.Count;i++)
			levelObjects[i].ButtonUpdate(levelImages,chapter*numInChapter+i);
	}

	// Sets each golden node logo
	void GoldenNodeDisplayUpdate(int chapter)
	{
		int numInChapter = GameManager.control.puzzlePerChapter;
		bool[] chapterGoldenNodeFound = new bool[GameManager.control.sectionsPerChapter];
		for(int i=0;i<numInChapter;i++)
		{
			int puzzleNumber = chapter*numInChapter+i;
			if(PlayerData.control.pData[puzzleNumber].goldenNode)
				chapterGoldenNodeFound[i/GameManager.control.puzzlesPerSeciton] = PlayerData.control.pData[puzzleNumber].goldenNode;
		}
		for(int i=0;i<chapterGoldenNodeFound.Length;i++)
		{
			if(chapterGoldenNodeFound[i])
			{
				// The object and its first two children must share the same layer.
				goldenNodesObjects[i].layer = LayerMask.NameToLayer("WHITE");
				goldenNodesObjects[i].transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("WHITE");
				goldenNodesObjects[i].transform.GetChild(1).gameObject.layer = LayerMask.NameToLayer("WHITE");
				goldenNodesObjects[i].GetComponent<Animator>().SetBool("GoldFound",true);
			}
			else
			{
				goldenNodesObjects[i].layer = LayerMask.NameToLayer("Default");
				goldenNodesObjects[i].transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("Default");
				goldenNodesObjects[i].transform.GetChild(1).gameObject.layer = LayerMask.NameToLayer("Default");
				goldenNodesObjects[i].GetComponent<Animator>().SetBool("GoldFound",false);
			}
		}
	}

	public void LoadAchievementMenu()
	{
		GameManager.control.LoadScene((int)GameManager.SceneNav.ACHIEVEMENT_MENU);
	}

	public void MenuButtion()
	{
		GameManager.control.LoadScene((int)GameManager.SceneNav.MAIN_MENU);
	}

	// Wrapper containing a new level button and its assosciated text object
	public class LevelObject
	{
		private Button levelButton;
		private Image levelImage;
		private Text levelText;

		public LevelObject(Button lButton, Text lText)
		{
			levelButton = lButton;
			levelText = lText;
			levelImage = levelButton.GetComponent<Image>();
		}

		// Uses the playerdata class to decide which puzzles are unlocked / completed
		public void ButtonUpdate(Sprite[] levelImages, int puzzle)
		{
			bool activeButton = false;
			int useSprite = 2;
			Color useColor = Color.gray;

			// Completed uses sprite 0 and available uses sprite 1. Otherwise the button is grey
			// and locked unless levelUnlock is set.
			if(PlayerData.control.pData[puzzle].totalPoints > 0)
			{
				activeButton = true;
				useSprite = 0;
				useColor = Color.white;
			}
			else if(PlayerData.control.AvailablePuzzle(puzzle))
			{
				activeButton = true;
				useSprite = 1;
				useColor = Color.white;
			}

			levelImage.overrideSprite = levelImages[useSprite];
			levelButton.interactable = activeButton || GameManager.control.levelUnlock;
			// Shows the 1-based puzzle number.
			levelText.text = (puzzle+1) +"";
			levelText.color = useColor;
		}
	}

}

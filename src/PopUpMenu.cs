/*
 * Shows the skip and help pop-up. It finds its button and text by name in Awake and hides itself
 * in Start; ShowHelpMenu sets visibility, the skip button's state and the text, while SkipPuzzle
 * and Help log an analytics event before acting and then hide the pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpMenu : MonoBehaviour
{
	private Button skipButton;
	private Text popUpText;

	void Awake()
	{
		skipButton = GameObject.Find("Skip").GetComponent<Button>();
		popUpText = GameObject.Find("PopUpMenuText").GetComponent<Text>();
	}

	void Start()
	{
		this.gameObject.SetActive(false);
	}

	public void ShowHelpMenu(bool showMenu)
	{
		this.gameObject.SetActive(showMenu);

		// Runs on both showing and hiding, before the early return.
		GraphicsSystemControl.control.uiManager.uiButtonFunctions.LockInterface((int)GameManager.Locking.ANONE);

		if(!showMenu)
			return;

		bool purchaseSkip = PlayerData.control.CanSkip(GameManager.control.currentPuzzle);
		// Skipping needs both CanSkip and a game that is not over; the text below checks game over
		// first.
		skipButton.interactable = purchaseSkip && !GameManager.control.isGameOver;
		if(GameManager.control.isGameOver)
			popUpText.text = "Wait, what?! why would you want to skip a puzzle you just completed? Oh humans...";
		else if(purchaseSkip)
			popUpText.text = "You can skip puzzles with no penalty. Tap the 'skip' button to move on, you can always come back later.";
		else
			popUpText.text = "You can only have " + GameManager.control.skipsPerChapter +" skipped networks per chapter at a time. Try completing some earlier ones.";
	}

	public void SkipPuzzle()
	{
		string puzzleName = Puzzles.PuzzleName(GameManager.control.currentPuzzle);
		// pData is indexed from 0, puzzle numbers from 1.
		bool completed = PlayerData.control.pData[GameManager.control.currentPuzzle - 1].puzzleWins >0;
		bool alreadySkipped = PlayerData.control.pData[GameManager.control.currentPuzzle - 1].skipped;
		// A skip is logged only for a puzzle neither won nor skipped before.
		if(!completed && !alreadySkipped)
			AnalyticsControl.control.PuzzleSkip(puzzleName);
		GameManager.control.SkipPuzzle();
		ShowHelpMenu(false);
	}

	public void Help()
	{
		string puzzleName = Puzzles.PuzzleName(GameManager.control.currentPuzzle);
		AnalyticsControl.control.PuzzleSolution(puzzleName);
		Application.OpenURL(GameManager.control.helpURL);
		ShowHelpMenu(false);
	}
}

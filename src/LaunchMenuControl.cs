using UnityEngine;

public class LaunchMenuControl : MonoBehaviour
{
	// Load the menu after the logo image is finished
	public void LogoExit()
	{
		PlayerData.control.Load();
		Play();
	}

	// Get the next puzzle to load
	public void Play()
	{
		// Puzzles are numbered from 1. After the last one, 216, scene 12 loads instead.
		int loadPuzzle = PlayerData.control.maxCompleted+1;
		if(loadPuzzle>(int)Puzzles.PuzzleNavOne.LAST_CORE_PUZZLE)
			GameManager.control.LoadScene((int)GameManager.SceneNav.MAIN_MENU);
		else
			GameManager.control.LoadPuzzle(loadPuzzle);
	}
}

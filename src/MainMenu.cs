using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
	public Sprite volumeMute;
	public Sprite volumeActive;

	// Make sure we don't leave any lingering scene objects
	void Awake()
	{
		if(GraphicsSystemControl.control != null)
			Destroy(GraphicsSystemControl.control.gameObject);
		if(BackgroundControl.control != null)
			Destroy(BackgroundControl.control.gameObject);
		if(PuzzleManager.control != null)
			Destroy(PuzzleManager.control.gameObject);
	}

	// Load audio
	void Start()
	{
		PlayerData.control.Load();

		if(!PlayerData.control.achievementData.AnyUnseen())
			GameObject.Find("Task_NotificationIcon").SetActive(false);
		if(!PlayerData.control.OpenBonusPuzzles())
			GameObject.Find("AlphaPuzzle_ NotificationIcon").SetActive(false);

		UpdateAudioIcon(PlayerData.control.volumeMute);
	}

	void UpdateAudioIcon(bool muted)
	{
		if(muted)
			GameObject.Find("AudioIcon").GetComponent<Image>().overrideSprite = volumeMute;
		else
			GameObject.Find("AudioIcon").GetComponent<Image>().overrideSprite = volumeActive;
	}

	public void LevelSelect()
	{
		GameManager.control.LoadScene((int)GameManager.SceneNav.LEVEL_SELECT);
	}

	public void ToggleAudio()
	{
		PlayerData.control.UpdateAudioSetting(!PlayerData.control.volumeMute);
		UpdateAudioIcon(PlayerData.control.volumeMute);
	}

	public void MenuButtion()
	{
		GameManager.control.LoadScene((int)GameManager.SceneNav.MAIN_MENU);
	}

	// Back one scene, scene specific
	public void Back()
	{
		GameManager.control.BackButton();
	}

	// Achievement UI menu
	public void AchievementMenu()
	{
		GameManager.control.LoadScene((int)GameManager.SceneNav.ACHIEVEMENT_MENU);
	}

	public void SolutionHelp()
	{
		// Outside the core puzzles, the puzzle that BackButton returns to
		int lPuzzle = GameManager.control.currentPuzzle;
		if (lPuzzle < 1 || lPuzzle > (int)Puzzles.PuzzleNavOne.LAST_CORE_PUZZLE){
			lPuzzle = Mathf.Min(PlayerData.control.currentCompleted + 1, (int)Puzzles.PuzzleNavOne.LAST_CORE_PUZZLE);
		}
		string puzzleName = Puzzles.PuzzleName(lPuzzle);
		AnalyticsControl.control.PuzzleSolution(puzzleName);
		Application.OpenURL(GameManager.control.helpURL);
	}

	public void RateUs()
	{
		string rateURL = string.Empty;
		#if UNITY_ANDROID
		rateURL = GameManager.control.androidURL;
		if(GameManager.control.amazonBuild)
			rateURL = GameManager.control.amazonURL;
		#endif
		Application.OpenURL(rateURL);
	}

	public void Twitter()
	{
		Application.OpenURL(GameManager.control.twitterURL);
	}

	public void SecretLevels()
	{
		GameManager.control.LoadScene((int)GameManager.SceneNav.SECRET_MENU);
	}

	public void LevelUnlock()
	{
		GameManager.control.levelUnlock = !GameManager.control.levelUnlock;
	}

	public void ClearData()
	{
		PlayerPrefs.DeleteAll();
	}
		

}

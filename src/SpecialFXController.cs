/*
 * Drives a puzzle's audio and visual feedback: animators for lights, sound, blur, HUD, background
 * and the section golden-node display, plus tap-sound pitch and the hacking mixer volume. Awake
 * finds its scene objects by name and resets them. InitFX runs per puzzle: it sets HUD flags,
 * finds the CenterPuzzle and takes either the intro or the continue path. The other public methods
 * are entry points that move the HUD animator through its sequence (intro, play, win, removing the
 * win message, then the next puzzle or the exit). winDisplayState counts PuzzleTransition calls
 * since the last reset to decide when the old puzzle is removed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class SpecialFXController : MonoBehaviour
{
	AudioSource nodeTapFX;
	float tapPitch;
	/// <summary>
	/// Each tap picks a pitch between tapPitchLow and tapPitchLimit.
	/// </summary>
	float tapPitchLow = 0.8f;
	float tapPitchLimit = 1.1f;

	[HideInInspector]
	public CenterPuzzle puzzleMotion;
	
	Animator lightHackingAnimation;
	Animator audioHackingAnimation;
	Animator blurAnim;

	/// <summary>
	/// Set by InitFX; isExit makes every PuzzleTransition also start the exit sequence.
	/// </summary>
	bool isIntro;
	bool isExit;

	GameObject sectionGoldenNode;
	Animator goldenNodeSectionAnimation;
	Text goldenNodeFoundMessage;

	/// <summary>
	/// The mixer's "HackingVolume" parameter is switched between these two levels by HackingVolume.
	/// </summary>
	public AudioMixer hackMixer;
	public float defaultHackingLevel;
	public float quietHackingLevel;

	/// <summary>
	/// Counts PuzzleTransition calls; ResetFX sets it back to 0.
	/// </summary>
	int winDisplayState;

	private void Awake()
	{
		// GameObject.Find only sees active objects, so every named object must exist and be active
		// at Awake or the GetComponent calls fail.
		nodeTapFX = GameObject.Find("TapFX").GetComponent<AudioSource>();
		lightHackingAnimation = GameObject.Find("Lights").GetComponent<Animator>();
		audioHackingAnimation = GameObject.Find("SoundFX").GetComponent<Animator>();
		blurAnim = gameObject.GetComponent<Animator>();

		sectionGoldenNode = GameObject.Find("SectionGoldenNode");
		goldenNodeSectionAnimation = GameObject.Find("GoldenNodeDisplay").GetComponent<Animator>();
		goldenNodeFoundMessage = GameObject.Find("Text_GoldenNodeFound").GetComponent<Text>();

		ResetFX();
	}

	public void ResetFX()
	{
		lightHackingAnimation.SetTrigger("Reset");
		audioHackingAnimation.SetTrigger("Stop");
		tapPitch = 1.0f;

		winDisplayState = 0;

		HackingVolume(true);
	}

	/// <summary>
	/// intro selects the intro path (curtain animation) versus continuing from a previous puzzle;
	/// exit marks that finishing this puzzle leads to the exit sequence.
	/// </summary>
	public void InitFX(bool intro, bool exit)
	{
		GraphicsSystemControl.control.uiManager.hudAnimator.SetBool("HUDTerminate", false);
		GraphicsSystemControl.control.uiManager.hudAnimator.SetBool("SectionEndPuzzle", GameManager.control.sectionExit);
		// Clears the golden-node flags so a previous section's result is not shown.
		SectionEndGoldenNode(false);

		// Looked up on every InitFX rather than in Awake, so it refers to whichever object named
		// "Puzzle" exists at that call.
		puzzleMotion = GameObject.Find("Puzzle").GetComponent<CenterPuzzle>();
		ResetFX();

		isIntro = intro;
		isExit = exit;
		
		puzzleMotion.ScaleCenterPuzzle();
		GraphicsSystemControl.control.uiManager.InitUI(isIntro);

		if (isIntro)
        {
			//intro

			GraphicsSystemControl.control.uiManager.hudAnimator.SetTrigger("CurtainIntro");
			GraphicsSystemControl.control.uiManager.SetDialogState(0, false);

		} else
        {
			//continue
			GraphicsSystemControl.control.uiManager.hudAnimator.SetBool("isContinue", true);
			GraphicsSystemControl.control.uiManager.SetDialogState((int)GameManager.DialogState.CLOSE, false);
			BackgroundControl.control.environmentAnimation.SetTrigger("BackgroundContinue");
		}
	}

	public void CurtainOpened()
    {
		BackgroundControl.control.environmentAnimation.SetTrigger("BackgroundIntro");
		// The blur animation runs only in chapter 1.
		if (BackgroundControl.control.chapter == 1)
        {
			blurAnim.SetTrigger("runBlur");
		}
    }

	public void HUDIntro()
    {
		GraphicsSystemControl.control.uiManager.SetDialogState((int)GameManager.DialogState.OPEN,true);
    }

	public void PlayPuzzle()
    {
		GraphicsSystemControl.control.uiManager.hudAnimator.SetTrigger("PlayPuzzle");
    }

	public void DisplayPuzzle(int state, bool isGameover)
    {
		// PLAY shows the puzzle and tutorial indicator; RESULT acts only when the game is over;
		// any other state does nothing.
		if (state == (int)GameManager.PuzzleState.PLAY)
        {
			puzzleMotion.ShowPuzzle(true);
			GraphicsSystemControl.control.uiManager.tutorialIndicator.Show();
		}
		else if (state == (int)GameManager.PuzzleState.RESULT && isGameover)
        {
			PuzzleRemove();
			GraphicsSystemControl.control.uiManager.tutorialIndicator.Hide();
		}
		
    }

	void StartExit()
    {
		Debug.Log("StartExit");
		GraphicsSystemControl.control.uiManager.hudAnimator.SetBool("isContinue", false);
		GraphicsSystemControl.control.uiManager.hudAnimator.SetBool("HUDTerminate", true);
		GraphicsSystemControl.control.uiManager.SetDialogState(0, true);
	}

	public void BackgroundExit()
    {
		Debug.Log("BackgroundExit");
		BackgroundControl.control.environmentAnimation.SetTrigger("BackgroundExit");
    }

	public void PuzzleTransition(bool skip)
    {
		Debug.Log("wind display state: " + winDisplayState);

		puzzleMotion.ForceComplete();

		//skipped the win message
		RemoveWinMessage(!skip);
		// RemoveWinMessage(!skip) fires LoadNext on a normal transition, but on a skip fires
		// RemoveWin and clears the golden-node flags.
		winDisplayState++;

		// && binds tighter than ||, so the puzzle counts as finished on the second call at a
		// section start or the first call otherwise; for example, at a section start the first
		// call gives winDisplayState = 1 and removes the old puzzle only if skip is true.
		bool puzzleFinished = GameManager.control.SectionStart() && winDisplayState == 2 || !GameManager.control.SectionStart() && winDisplayState == 1;

		if (puzzleFinished || skip)
		{
			PuzzleManager.control.RemoveOldPuzzle();
		}

		if (isExit)
		{
			StartExit();
		}
	}

	public void RemoveWinMessage(bool loadNext)
    {
		Debug.Log("Remove Win Message");
		if (loadNext)
		{
			GraphicsSystemControl.control.uiManager.hudAnimator.SetTrigger("LoadNext");
		}
		else
        {
			GraphicsSystemControl.control.uiManager.hudAnimator.SetTrigger("RemoveWin");
			goldenNodeSectionAnimation.SetBool("GoldenNodeFound", false);
			goldenNodeSectionAnimation.SetBool("GoldenNodeMissing", false);
		}
    }

	public void RemoveWinComplete()
    {
		SectionEndGoldenNode(false);
		GameManager.control.RequestNextPuzzle();
	}

	public void PuzzleRemove()
	{
		puzzleMotion.ShowPuzzle(false);
		GraphicsSystemControl.control.uiManager.hudAnimator.SetTrigger("Win");
		GraphicsSystemControl.control.uiManager.Hacked();
	}

	/// <summary>
	/// The HUD "Fail" flag is set in every case, then one of three paths runs: game over plays the
	/// win effects, a failure plays the fail effects and records a loss, and anything else resets
	/// the effects.
	/// </summary>
	public void HackingAnimation(bool isGameOver, bool puzzleFail)
	{
		GraphicsSystemControl.control.uiManager.hudAnimator.SetBool("Fail", puzzleFail);

		if (isGameOver)
		{
			lightHackingAnimation.SetTrigger("Win");
			audioHackingAnimation.SetTrigger("Win");
			GraphicsSystemControl.control.uiManager.Hacking();
		}
		else if (puzzleFail)
		{
			lightHackingAnimation.SetTrigger("Fail");
			audioHackingAnimation.SetTrigger("Fail");
			PuzzleManager.control.graph.UncoverEdges(true);
			GraphicsSystemControl.control.dialogManager.ReactionPost((int)GameManager.DialogReaction.FAIL);
			// currentPuzzle is one-based, while pData is indexed from 0.
			PlayerData.control.pData[GameManager.control.currentPuzzle - 1].PuzzleLose();

			// The result of FailLimit decides what is passed to HelpPopMenu.
			GraphicsSystemControl.control.uiManager.HelpPopMenu(PlayerData.control.FailLimit());
		}
		else
		{
			ResetFX();
			PuzzleManager.control.graph.UncoverEdges(false);
		}
	}

	public void HackingVolume(bool fullVolume)
    {
		if (fullVolume)
		{
			hackMixer.SetFloat("HackingVolume", defaultHackingLevel);
		}
		else
		{
			hackMixer.SetFloat("HackingVolume", quietHackingLevel);
		}
	}

	public void NodeTap(bool selected)
	{
		// Random.Range with floats can return either bound, so the pitch lies between 0.8 and 1.1
		// inclusive.
		tapPitch = Random.Range(tapPitchLow, tapPitchLimit);

		if (selected)
		{
			// Only selecting taps trigger the light animation, but every tap plays the sound.
			lightHackingAnimation.SetTrigger("NodeTap");
		}

		nodeTapFX.pitch = tapPitch;
		nodeTapFX.Play();
	}

	public void SectionEndGoldenNode(bool active)
    {
		if (active)
        {
			bool goldenNodeFound = AchievementManager.control.SectionsGoldenNode();

			goldenNodeSectionAnimation.SetBool("GoldenNodeFound", goldenNodeFound);
			goldenNodeSectionAnimation.SetBool("GoldenNodeMissing", !goldenNodeFound);
			
			if (goldenNodeFound)
            {
				goldenNodeFoundMessage.text = "FOUND!";
				// The layer is applied to the root and its direct children only; deeper
				// descendants keep their layer.
				LayerMask l = LayerMask.NameToLayer("WHITE");
				sectionGoldenNode.layer = l;
				foreach(Transform child in sectionGoldenNode.transform)
                {
					child.gameObject.layer = l;
                }
            } else
            {
				goldenNodeFoundMessage.text = "MISSING!";
				LayerMask l = LayerMask.NameToLayer("Default");
				sectionGoldenNode.layer = l;
				foreach (Transform child in sectionGoldenNode.transform)
				{
					child.gameObject.layer = l;
				}
			}

		} else
        {
			goldenNodeSectionAnimation.SetBool("GoldenNodeFound", false);
			goldenNodeSectionAnimation.SetBool("GoldenNodeMissing", false);
		}

		
    }

	public void DialogArea(bool flash)
    {
		GraphicsSystemControl.control.uiManager.hudAnimator.SetBool("PendingDialog", flash);
    }

	public void NewStoryDialog()
    {
		GraphicsSystemControl.control.uiManager.hudAnimator.SetTrigger("SingleDialog");
		GraphicsSystemControl.control.uiManager.SetDialogState((int)GameManager.DialogState.OPEN, true); //slide out
	}

	public void UpdateUI(int coveredEdges, bool graphCovered, int movesLeft)
    {
		GraphicsSystemControl.control.uiManager.UpdateUI(coveredEdges, graphCovered, movesLeft);
	}


}

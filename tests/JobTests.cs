/*
 * Drives the game end to end through Play, which starts the host on a fresh data folder holding
 * the given saved preferences and then feeds it typed commands such as frames, tap, press, swipe,
 * type, key, add and call. Each test checks what the commands leave behind: the loaded scene
 * index, UI texts, node state, puzzle records, analytics events or the saved preferences file.
 * Most tests begin with Play.At(n), which saves n-1 as the highest completed puzzle, runs 60
 * frames and reads the opening dialog, so puzzle n is on screen and takes taps. Play.Solve(n) taps
 * the cover listed for puzzle n in Solutions.txt.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>One short test for each job of the game, through the start command's own commands.</summary>
public class JobTests
{
	/// <summary>
	/// A saved puzzle record in the same comma-separated form a win writes (compare the
	/// Puzzle1=4,1,400, check below); keys Puzzle0 to Puzzle3 hold puzzles 1 to 4, since Record(n)
	/// reads pData[n - 1].
	/// </summary>
	const string Won = "4,1,400,0,0,0,0,0,0,1";

	/// <summary>
	/// With no saved progress, 60 frames land on scene 1 showing the first puzzle; with
	/// MaxCompleted=216 the launch goes to scene 12 instead.
	/// </summary>
	[Fact]
	public void LaunchPlaysTheNextPuzzleOrTheMainMenuOnceAllAreDone()
	{
		using (Play p = new Play())
		{
			p.Do("frames 60");
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal("Network 1.1.1", Text("Text_Puzzle"));
		}
		using (Play p = new Play("MaxCompleted=216"))
		{
			p.Do("frames 60");
			Assert.Equal(12, Application.loadedLevel);
		}
	}

	/// <summary>
	/// Puzzle 2 needs two taps: Node_01 drops Node_02's label to 0 and leaves one move, Node_03
	/// covers the rest, and 20 frames let the end screen show 400 points, saved under key Puzzle1.
	/// </summary>
	[Fact]
	public void TappingPuzzleTwosNodesCoversItsEdgesAndWinsWithPoints()
	{
		using Play p = At(2);
		p.Do("tap Node_01");
		Assert.Equal("0", Label("Node_02"));
		Assert.Equal("Moves Remaining: 1", Text("Text_MovesRemaining"));
		p.Do("tap Node_03", "frames 20");
		Assert.Equal("Points: 400", Text("EndPoints"));
		Assert.Contains("Puzzle1=4,1,400,", File.ReadAllText(Path.Combine(p.data, "PlayerPrefs.txt")));
	}

	/// <summary>
	/// A single tap on Node_01 selects both Node_02 and Node_03 and is enough to record a win on
	/// puzzle 13.
	/// </summary>
	[Fact]
	public void ASuperNodeTogglesItsNeighboursAndWinsInOneMove()
	{
		using Play p = At(13);
		p.Do("tap Node_01", "frames 20");
		Assert.True(Node("Node_02").selected && Node("Node_03").selected);
		Assert.Equal(1, Record(13).puzzleWins);
	}

	/// <summary>
	/// A second tap on Node_01 deselects it, counts one undo and leaves the score at 0; a reset
	/// afterwards clears the new selection, restores both moves and counts one reset.
	/// </summary>
	[Fact]
	public void TappingASelectedNodeUndoesAndResetClearsTheScore()
	{
		using (Play p = At(2))
		{
			p.Do("tap Node_01", "tap Node_01");
			Assert.False(Node("Node_01").selected);
			Assert.Equal(0, GameManager.control.score);
			Assert.Equal(1, Record(2).undos);
			p.Do("tap Node_01", "press RestartButton");
			Assert.False(Node("Node_01").selected);
			Assert.Equal("Moves Remaining: 2", Text("Text_MovesRemaining"));
			Assert.Equal(1, Record(2).resets);
		}
		// Reset on a quantum pair's puzzle, after a win and after a fail, replays it and wins nothing.
		using (Play p = At(110))
		{
			p.Solve(110);
			// After the win, a restart and eight taps spend all eight moves, so this replay ends
			// in a fail before the second reset.
			p.Do("press RestartButton", "frames 20", "tap Node_02", "tap Node_04", "tap Node_06", "tap Node_08", "tap Node_10", "tap Node_12", "tap Node_14", "tap Node_17");
			p.Do("press RestartButton", "frames 20");
			Assert.Equal(110, GameManager.control.currentPuzzle);
			Assert.Equal(1, Record(110).puzzleWins);
			Assert.Equal("Moves Remaining: 8", Text("Text_MovesRemaining"));
			// The pair is kept opposite: after the reset exactly one of Node_15 and Node_16 is
			// selected.
			Assert.NotEqual(Node("Node_15").selected, Node("Node_16").selected);
			// The reset's own toggle of the pair is no tap, so the first tap on it is no undo.
			p.Do("tap Node_15", "frames 15");
			Assert.Equal(0, Record(110).undos);
		}
	}

	/// <summary>
	/// Each round taps Node_01 and Node_02, which spends both moves, leaves Edge_2_3 marked missed
	/// and raises the loss count to the round number; the pop-up is absent before each round and
	/// present only after the third.
	/// </summary>
	[Fact]
	public void RunningOutOfMovesShowsMissedEdgesCountsALossAndOffersHelpOnTheThird()
	{
		using Play p = At(2);
		for (int loss = 1; loss <= 3; loss++)
		{
			Assert.Null(GameObject.Find("PopUpMenu"));
			p.Do("tap Node_01", "tap Node_02", "frames 5");
			Assert.True(GameObject.Find("Edge_2_3").GetComponent<Edge>().missed);
			Assert.Equal(loss, Record(2).losses);
			p.Do("press RestartButton");
		}
		Assert.NotNull(GameObject.Find("PopUpMenu"));
	}

	/// <summary>
	/// Puzzle 6 ends section 1: the first Next shows the section summary while Text_Puzzle still
	/// names 1.1.6, and the second Next opens 1.2.1.
	/// </summary>
	[Fact]
	public void NextAfterASectionsLastPuzzleShowsTheSummaryThenTheNextSection()
	{
		using Play p = At(6);
		p.Solve(6);
		p.Do("press NextButton", "frames 40");
		Assert.Equal("Section 1 Complete", Text("SectionTitle"));
		Assert.Equal("Network 1.1.6", Text("Text_Puzzle"));
		p.Do("press NextButton", "frames 40");
		Assert.Equal("Network 1.2.1", Text("Text_Puzzle"));
	}

	/// <summary>
	/// Next after puzzle 36 loads scene 2, whose first puzzle is named 2.1.1.
	/// </summary>
	[Fact]
	public void NextAfterAChaptersLastPuzzleLoadsTheNextChapter()
	{
		using Play p = At(36);
		p.Solve(36);
		p.Do("press NextButton", "frames 100");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal("Network 2.1.1", Text("Text_Puzzle"));
	}

	/// <summary>
	/// Next after puzzle 216 loads scene 11; after 1400 more frames scene 12 is loaded.
	/// </summary>
	[Fact]
	public void AfterTheLastPuzzleTheCreditsRollThenTheLaunchOpensTheMainMenu()
	{
		using Play p = At(216);
		p.Solve(216);
		p.Do("press NextButton", "frames 100");
		Assert.Equal(11, Application.loadedLevel);
		p.Do("frames 1400");
		Assert.Equal(12, Application.loadedLevel);
	}

	/// <summary>
	/// Skip from the help pop-up marks puzzle 2 skipped and moves on to 1.1.3; the help page
	/// button's OpenURL line is printed by the host and captured by Do.
	/// </summary>
	[Fact]
	public void TheHelpPopUpSkipsToTheNextPuzzleAndOpensTheHelpPage()
	{
		using Play p = At(2);
		p.Do("press HelpButton", "press Skip", "frames 10");
		Assert.True(Record(2).skipped);
		Assert.Equal("Network 1.1.3", Text("Text_Puzzle"));
		Assert.Contains("OpenURL: https://example.com/help", p.Do("press HelpButton", "press HelpPage"));
	}

	/// <summary>
	/// On a fresh start the intro dialog is up, so the first tap selects nothing; a swipe before
	/// the dialog is read leaves it full size, while after ReadDialog it shrinks, a dialog line
	/// stays on screen and taps reach the node.
	/// </summary>
	[Fact]
	public void TheChapterIntroLocksThePuzzleUntilItIsReadAndTheSwipeClosesIt()
	{
		using Play p = new Play();
		p.Do("frames 60", "tap Node_012");
		Assert.False(Node("Node_012").selected);
		p.Do("swipe HUD_Screen_Dialog 100", "frames 40");
		Assert.False(GraphicsSystemControl.control.uiManager.MiniDialog());
		p.ReadDialog();
		Assert.True(GraphicsSystemControl.control.uiManager.MiniDialog());
		Assert.Contains("Where am I?", string.Join("|", Object.FindObjectsOfType<Text>().Select(t => t.text)));
		p.Do("tap Node_012");
		Assert.True(Node("Node_012").selected);
	}

	/// <summary>
	/// UpperText follows each step of puzzle 1: the first pick, a second tap that runs out of
	/// moves, a tap that takes it back, and the winning tap.
	/// </summary>
	[Fact]
	public void PuzzleOnesTutorialTextsFollowTheTaps()
	{
		using Play p = At(1);
		Assert.Equal("Each node shows its number of hidden connections", Text("UpperText"));
		p.Do("tap Node_012");
		Assert.Equal("The numbers decrease as connections are found", Text("UpperText"));
		p.Do("tap Node_025");
		Assert.Equal("Oops! We ran out of moves!", Text("UpperText"));
		p.Do("tap Node_025");
		Assert.Equal("Good job! Let's pick a better one", Text("UpperText"));
		p.Do("tap Node_016", "frames 5");
		Assert.Equal("Well done!", Text("UpperText"));
	}

	/// <summary>
	/// Solving puzzle 4 with its listed cover finds the golden node, records it on the puzzle,
	/// shows the Golden Node 1.1 title and sends it as an achievement event.
	/// </summary>
	[Fact]
	public void WinningAGoldenPuzzleInFewerMovesFindsTheGoldenNodeAndItsAchievement()
	{
		using Play p = At(4);
		p.Solve(4);
		Assert.Equal("Golden Node Found!", Text("FoundText"));
		Assert.True(Record(4).goldenNode);
		Assert.Equal("Golden Node 1.1", Text("Title"));
		Assert.Contains(GoogleAnalyticsV3.events, e => e.Contains("Achievement Data") && e.Contains("Golden Node 1.1"));
	}

	/// <summary>
	/// With every puzzle completed, two frames build 43 achievement rows; a wrong code keeps
	/// CodePanel open, while the right code padded with spaces closes it and completes one
	/// achievement, so the input is trimmed before the check.
	/// </summary>
	[Fact]
	public void TheAchievementsMenuTakesTheSocialCode()
	{
		using Play p = new Play("MaxCompleted=216");
		p.Do("frames 60", "press AchievementMenu", "frames 2");
		Assert.Equal(43, Object.FindObjectsOfType<AchButtFunctions>().Length);
		p.Do("press AchievementRow(Clone)", "type CodeInput wrong", "press CheckCode");
		Assert.NotNull(GameObject.Find("CodePanel"));
		p.Do("type CodeInput  hello17r ", "press CheckCode");
		Assert.Null(GameObject.Find("CodePanel"));
		Assert.Equal(1, PlayerData.control.achievementData.NumCompleted());
	}

	/// <summary>
	/// Puzzles 1 to 4 saved as won: button 000 shows label 1, so button names count from zero;
	/// button 100 is interactable, button 200 is not, and pressing button 004 loads puzzle 1.1.5.
	/// </summary>
	[Fact]
	public void TheLevelSelectShowsWonOpenAndLockedPuzzlesAndLoadsOne()
	{
		using Play p = new Play("MaxCompleted=216 Puzzle0=" + Won + " Puzzle1=" + Won + " Puzzle2=" + Won + " Puzzle3=" + Won);
		p.Do("frames 60", "press LevelSelect", "frames 2");
		Assert.Equal("1", GameObject.Find("PuzzleButton_000").GetComponentInChildren<Text>().text);
		Assert.True(GameObject.Find("PuzzleButton_100").GetComponent<Button>().interactable);
		Assert.False(GameObject.Find("PuzzleButton_200").GetComponent<Button>().interactable);
		p.Do("press PuzzleButton_004", "frames 5");
		Assert.Equal("Network 1.1.5", Text("Text_Puzzle"));
	}

	/// <summary>
	/// With one achievement saved, card 1 leaves scene 10 loaded while card 0 loads scene 7 on
	/// puzzle 217; winning it and pressing Next returns to scene 10 with one win recorded.
	/// </summary>
	[Fact]
	public void ABonusCardOpensItsPuzzleOnlyAtItsAchievementCount()
	{
		using Play p = new Play("MaxCompleted=216 Achievement0=1");
		p.Do("frames 60", "press SecretLevels", "frames 2", "tap CardButton 1");
		Assert.Equal(10, Application.loadedLevel);
		p.Do("tap CardButton 0", "frames 5");
		Assert.Equal(7, Application.loadedLevel);
		p.Solve(217);
		p.Do("press NextButton", "frames 40");
		Assert.Equal(10, Application.loadedLevel);
		Assert.Equal(1, Record(217).puzzleWins);
	}

	/// <summary>
	/// ToggleAudio sets the listener volume to 0; each link button prints its OpenURL line;
	/// ClearData resets the highest completed puzzle to 0 and the volume back to 1.
	/// </summary>
	[Fact]
	public void TheMainMenuTogglesAudioOpensLinksAndClearDataStartsANewGame()
	{
		using Play p = new Play("MaxCompleted=216");
		p.Do("frames 60", "press ToggleAudio");
		Assert.Equal(0, AudioListener.volume);
		Assert.Contains("OpenURL: https://example.com/store/android", p.Do("press RateUs"));
		Assert.Contains("OpenURL: https://example.com/social", p.Do("press Twitter"));
		Assert.Contains("OpenURL: https://example.com/help", p.Do("press SolutionHelp"));
		p.Do("press ClearData", "press LevelSelect", "frames 2");
		Assert.Equal(0, PlayerData.control.maxCompleted);
		Assert.Equal(1, AudioListener.volume);
	}

	/// <summary>
	/// Escape from the level select loads scene 12, escape there loads scene 1, and a third escape
	/// asks the application to quit.
	/// </summary>
	[Fact]
	public void TheBackKeyLeavesMenusForTheMainMenuAndQuitsFromAPuzzle()
	{
		using Play p = new Play("MaxCompleted=216");
		p.Do("frames 60", "press LevelSelect", "frames 2", "key escape");
		Assert.Equal(12, Application.loadedLevel);
		p.Do("key escape", "frames 5");
		Assert.Equal(1, Application.loadedLevel);
		p.Do("key escape");
		Assert.True(Application.quitRequested);
	}

	/// <summary>
	/// One win of puzzle 2 sends a Puzzle Data event whose full text, including puzzle name and
	/// result, is matched against all sent events joined by newlines.
	/// </summary>
	[Fact]
	public void AWinSendsItsAnalyticsEvents()
	{
		using Play p = At(2);
		p.Solve(2);
		Assert.Contains("null-Android-Puzzle Data | 2: C1_002 - 2 (In-2) | Solved | 1", string.Join("\n", GoogleAnalyticsV3.events));
	}

	/// <summary>
	/// The Solver added to the Puzzle object prints "Solve = " followed by node names joined by ",
	/// "; both puzzles take exactly three names, and tapping them wins.
	/// </summary>
	[Fact]
	public void TheSolverFindsAMinimalCover()
	{
		// Puzzle 37's cover is found where a node is left out and its neighbours tapped instead.
		foreach (int n in new[] { 3, 37 })
		{
			using Play p = At(n);
			string solve = p.Do("add Puzzle Solver", "call Puzzle Solve");
			string[] nodes = solve.Trim().Substring("Solve = ".Length).Split(", ");
			Assert.Equal(3, nodes.Length);
			foreach (string node in nodes) p.Do("tap " + node);
			p.Do("frames 10");
			Assert.Equal(1, Record(n).puzzleWins);
		}
	}

	/// <summary>
	/// ScreenShot writes exactly one PNG named "shot ..." somewhere under the data folder, which is
	/// searched recursively.
	/// </summary>
	[Fact]
	public void FrameCaptureWritesAShotIntoTheDataFolder()
	{
		using Play p = At(2);
		p.Do("call MainCamera ScreenShot");
		Assert.Single(Directory.GetFiles(p.data, "shot *.png", SearchOption.AllDirectories));
	}

	[Fact]
	public void TheDeveloperCheatWinsThePuzzle()
	{
		using Play p = At(2);
		// DeveloperCheat on the Canvases object wins puzzle 2 without any tap within 20 frames.
		p.Do("call Canvases DeveloperCheat", "frames 20");
		Assert.Equal(1, Record(2).puzzleWins);
	}

	/// <summary>
	/// Every node is moved by (-3, -3); CenterCamera prints a camSizePerWidth line within one frame
	/// and moves the orthographic size off 10.
	/// </summary>
	[Fact]
	public void CenterCameraFitsTheCameraToTheNodes()
	{
		using Play p = At(2);
		GameObject[] nodes = GameObject.FindGameObjectsWithTag("Node");
		foreach (GameObject node in nodes) node.transform.position += new Vector3(-3, -3, 0);
		Assert.Contains("camSizePerWidth", p.Do("add MainCamera CenterCamera", "frames 1"));
		Assert.NotEqual(10, Camera.main.orthographicSize);
		// A layout away from the origin is still framed whole.
		foreach (GameObject node in nodes)
		{
			Vector3 screen = Camera.main.WorldToScreenPoint(node.transform.position);
			Assert.InRange(screen.x, 0, Screen.width);
			Assert.InRange(screen.y, 0, Screen.height);
		}
	}

	/// <summary>
	/// Host.Start runs again on the same folder without a new Play, so the second launch reads the
	/// saved win and opens puzzle 1.1.3.
	/// </summary>
	[Fact]
	public void ProgressIsThereAfterANewStart()
	{
		using Play p = At(2);
		p.Solve(2);
		Host.Start(p.data);
		p.Do("frames 60");
		Assert.Equal("Network 1.1.3", Text("Text_Puzzle"));
	}

	/// <summary>
	/// One Play walks all 232 puzzles: each after the first is loaded by LoadPuzzle with no WARNING
	/// in the output, then solved, and must hold exactly one win.
	/// </summary>
	[Fact]
	public void EveryPuzzleLoadsAndCanBeWonWithinItsSolution()
	{
		using Play p = At(1);
		for (int n = 1; n <= 232; n++)
		{
			if (n > 1) Assert.DoesNotContain("WARNING", p.Do("call GameManager LoadPuzzle " + n, "frames 4"));
			p.Solve(n);
			Assert.True(Record(n).puzzleWins == 1, "puzzle " + n);
		}
	}
}

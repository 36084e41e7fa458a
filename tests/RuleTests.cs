/*
 * Tests the rules beneath the jobs by calling game methods directly or through call commands,
 * often after setting puzzle records by hand, and then asserting the returned values, node state,
 * texts or saved data. Texts joins the strings of every Text component so that a dialog line can
 * be found wherever it is shown, and Skips counts the analytics events that name a puzzle skip.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
	static string Texts() { return string.Join("|", Object.FindObjectsOfType<Text>().Select(t => t.text)); }
	static int Skips() { return GoogleAnalyticsV3.events.Count(e => e.Contains("Puzzle Skip")); }

	/// <summary>
	/// On puzzle 37 a tap on Node_01 disables Node_02 to Node_04 but not Node_05; a tap on a
	/// disabled node selects nothing, and tapping Node_01 again enables its neighbours again.
	/// </summary>
	[Fact]
	public void BlockingYinYangAndQuantumNodesFollowTheirRules()
	{
		using (Play p = At(37))
		{
			p.Do("tap Node_01");
			Assert.True(Node("Node_02").disabled && Node("Node_03").disabled && Node("Node_04").disabled);
			Assert.False(Node("Node_05").disabled);
			p.Do("tap Node_02");
			Assert.False(Node("Node_02").selected);
			p.Do("tap Node_01");
			Assert.False(Node("Node_02").disabled);
		}
		using (Play p = At(74))
		{
			// On puzzle 74 a single tap on Node_01 selects Node_03 and Node_05 and records the
			// win.
			p.Do("tap Node_01", "frames 20");
			Assert.True(Node("Node_03").selected && Node("Node_05").selected);
			Assert.Equal(1, Record(74).puzzleWins);
		}
		// A saved game whose next puzzle has a quantum pair starts into it with the pair opposite.
		using (Play p = At(145))
		{
			// Which node of the pair starts selected is read rather than assumed, since the test
			// only requires the two to differ.
			bool first = Node("Node_25").selected;
			Assert.NotEqual(first, Node("Node_26").selected);
			// Tapping Node_26 flips Node_25 too, keeps the pair opposite and adds nothing to the
			// score.
			p.Do("tap Node_26");
			Assert.Equal(!first, Node("Node_25").selected);
			Assert.NotEqual(Node("Node_25").selected, Node("Node_26").selected);
			Assert.Equal(0, GameManager.control.score);
		}
	}

	/// <summary>
	/// While the help pop-up is open a node tap is refused, and after Close it goes through;
	/// LockInterface 0 makes the restart refused with a reaction text, and LockInterface 2 lets the
	/// restart clear the node.
	/// </summary>
	[Fact]
	public void TheInterfaceLockRefusesWhatItDoesNotFocus()
	{
		using Play p = At(5);
		p.Do("press HelpButton", "tap Node_01");
		Assert.False(Node("Node_01").selected);
		p.Do("press Close", "tap Node_01");
		Assert.True(Node("Node_01").selected);
		p.Do("call Canvases LockInterface 0", "press RestartButton");
		Assert.True(Node("Node_01").selected);
		Assert.Equal("That's not what I said to do...", Text("ReactionPost"));
		p.Do("call Canvases LockInterface 2", "press RestartButton");
		Assert.False(Node("Node_01").selected);
	}

	[Fact]
	public void AChapterFileParsesIntoBundlesByPuzzleStateAndFocus()
	{
		using Play p = At(2);
		// BundleFinder(1, 0) returns 3 and BundleFinder(13, 0) returns -1, and neither puts the
		// puzzle 13 line on screen; with second argument 1 for puzzle 13, or 3 for puzzle 37, the
		// matching dialog text is shown.
		Assert.Contains("BundleFinder = 3", p.Do("call DialogObjects BundleFinder 1 0"));
		Assert.Contains("BundleFinder = -1", p.Do("call DialogObjects BundleFinder 13 0"));
		Assert.DoesNotContain("These green nodes are special.", Texts());
		p.Do("call DialogObjects BundleFinder 13 1");
		Assert.Contains("These green nodes are special. They reach every node they touch.", Texts());
		p.Do("call DialogObjects BundleFinder 37 3");
		Assert.Contains("The facility is open. Your body is yours again.", Texts());
	}

	[Fact]
	public void PuzzlePositionsAndTheSectionAndChapterBoundaries()
	{
		using Play p = new Play();
		GameManager gm = GameManager.control;
		// The results fit [place in section, section, place in chapter, chapter]: puzzle 40 is
		// fourth in section 1 of chapter 2, and puzzle 36 is sixth in section 6 and thirty-sixth
		// in chapter 1.
		Assert.Equal(new[] { 4, 1, 4, 2 }, gm.PuzzlePositions(40));
		Assert.Equal(new[] { 6, 6, 36, 1 }, gm.PuzzlePositions(36));
		Assert.Equal(new[] { 1, 1, 1, 2 }, gm.PuzzlePositions(37));
		Assert.Equal(7, gm.PuzzlePositions(217)[3]);
		// SectionStart reads currentPuzzle: 7 begins a section, 8 does not.
		gm.currentPuzzle = 7;
		Assert.True(gm.SectionStart());
		gm.currentPuzzle = 8;
		Assert.False(gm.SectionStart());
	}

	[Fact]
	public void PointsAreAHundredANodeLessTenForEachResetAndUndoNeverUnderTen()
	{
		using Play p = new Play();
		p.Do("frames 60");
		PlayerData.PuzzleRecord r = Record(1);
		r.resets = 1;
		r.undos = 2;
		// Puzzle 1 gives 400, less 10 for each of its 1 reset and 2 undos: 400 - 30 = 370; with 50
		// resets the result stops at 10, and both awards add up on the record and the player: 370
		// + 10 = 380.
		Assert.Equal(370, PlayerData.control.GivePoints());
		r.resets = 50;
		Assert.Equal(10, PlayerData.control.GivePoints());
		Assert.Equal(380, r.totalPoints);
		Assert.Equal(380, PlayerData.control.points);
	}

	[Fact]
	public void FailLimitAndTheSkipLimitPerChapter()
	{
		using Play p = new Play("Puzzle0=0,0,0,0,1,0,0,0,0,0 Puzzle1=0,0,0,0,1,0,0,0,0,0 Puzzle2=4,1,400,0,1,0,0,0,0,1");
		p.Do("frames 60");
		// FailLimit reads puzzle 1, the current one after a fresh launch: two losses are under the
		// limit, three reach it.
		Record(1).losses = 2;
		Assert.False(PlayerData.control.FailLimit());
		Record(1).losses = 3;
		Assert.True(PlayerData.control.FailLimit());
		Assert.True(PlayerData.control.CanSkip(5));
		// Once puzzle 4 is skipped, puzzle 5 in the same chapter can no longer be skipped, but
		// puzzle 4 itself and puzzle 37 in chapter 2 still can.
		Record(4).skipped = true;
		Assert.False(PlayerData.control.CanSkip(5));
		Assert.True(PlayerData.control.CanSkip(4));
		Assert.True(PlayerData.control.CanSkip(37));
	}

	[Fact]
	public void ASectionOpensOnceTheSectionBeforeHasEnoughWins()
	{
		using Play p = new Play();
		p.Do("frames 60");
		// Puzzle 5 is open with no wins; puzzle 6 stays closed with wins on puzzles 1 to 3 and
		// opens at the fourth, while puzzle 12 stays closed.
		Assert.True(PlayerData.control.AvailablePuzzle(5));
		for (int i = 1; i <= 3; i++) Record(i).puzzleWins = 1;
		Assert.False(PlayerData.control.AvailablePuzzle(6));
		Record(4).puzzleWins = 1;
		Assert.True(PlayerData.control.AvailablePuzzle(6));
		Assert.False(PlayerData.control.AvailablePuzzle(12));
	}

	[Fact]
	public void AChaptersLastWinCompletesItsAchievementOnce()
	{
		using Play p = new Play();
		p.Do("frames 60");
		for (int i = 1; i <= 35; i++) Record(i).puzzleWins = 1;
		// With puzzles 1 to 35 already won, two wins of puzzle 35 complete the chapter achievement
		// once and send one chapter event; a later win of 216 leaves maxCompleted at 36.
		PlayerData.control.PuzzleWin(35, 12);
		PlayerData.control.PuzzleWin(35, 12);
		Assert.Equal(1, PlayerData.control.achievementData.NumCompleted());
		Assert.Equal(1, GoogleAnalyticsV3.events.Count(e => e.Contains("Chapter 1 Complete")));
		Assert.Equal("Chapter 1 Complete", Text("Title"));
		Assert.Equal(" (36/36)", PlayerData.control.achievementData.achievements[36].GetProgress());
		Assert.Equal(36, PlayerData.control.maxCompleted);
		PlayerData.control.PuzzleWin(216, 12);
		Assert.Equal(36, PlayerData.control.maxCompleted);
		Assert.True(PlayerData.control.OpenBonusPuzzles());
	}

	[Fact]
	public void TheSocialCodeCompletesOnlyForTheRightCode()
	{
		using Play p = new Play();
		p.Do("frames 60");
		PlayerData.AchievementData a = PlayerData.control.achievementData;
		// Empty and wrong codes fail and complete nothing; the right code with spaces and
		// different case passes, leaves an unseen achievement and saves Achievement42=1.
		Assert.False(a.CheckSocialKey(""));
		Assert.False(a.CheckSocialKey("hello"));
		Assert.Equal(0, a.NumCompleted());
		Assert.True(a.CheckSocialKey(" Hello17R "));
		Assert.True(a.AnyUnseen());
		Assert.Contains("Achievement42=1", File.ReadAllText(Path.Combine(p.data, "PlayerPrefs.txt")));
	}

	[Fact]
	public void SkipJudgesTheSkippedPuzzlesOwnRecordAndWorksOnTheLastBonusPuzzle()
	{
		using Play p = At(2, "Puzzle2=0,0,0,0,1,0,0,0,0,0");
		// Skipping puzzle 2 sends one skip event; skipping puzzle 3, whose record is preset under
		// key Puzzle2, sends none, and skipping puzzle 232 loads scene 10 with an event naming it.
		p.Do("press HelpButton", "press Skip", "frames 10");
		Assert.Equal(1, Skips());
		p.Do("press HelpButton", "press Skip", "frames 10");
		Assert.Equal(1, Skips());
		p.Do("call GameManager LoadPuzzle 232", "frames 10", "press HelpButton", "press Skip", "frames 5");
		Assert.Equal(10, Application.loadedLevel);
		Assert.Contains(GoogleAnalyticsV3.events, e => e.Contains("232: CS_015 - 6 | Puzzle Skip"));
	}
}

/*
 * Loads each puzzle's record and each achievement's state from PlayerPrefs keys numbered by
 * position, and writes them back on Save. The first instance's Awake makes itself
 * PlayerData.control, survives scene loads and runs Load; any later instance destroys itself. Game
 * code changes the records and totals in memory and then calls Save. PuzzleWin also advances the
 * completion counters and completes every achievement whose condition now holds. The rules read
 * their sizes and limits from GameManager.control.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Persistent singleton holding the player's progress, the rules that read it and the
/// achievements. Everything is kept in PlayerPrefs, so PlayerPrefs.DeleteAll starts a new game.
/// </summary>
public class PlayerData : MonoBehaviour {
	public static PlayerData control;	//For code readability, use PlayerData.control.
	public string socialCode;			//The code handed out on the social pages

	/// <summary>
	/// One record per entry of Puzzles.puzzles, indexed by puzzle number minus 1.
	/// </summary>
	[HideInInspector]
	public PuzzleRecord[] pData;
	[HideInInspector]
	public int points;
	/// <summary>
	/// maxCompleted only ever rises; currentCompleted follows the last core puzzle won.
	/// </summary>
	[HideInInspector]
	public int maxCompleted;
	[HideInInspector]
	public int currentCompleted;
	[HideInInspector]
	public bool volumeMute;
	[HideInInspector]
	public AchievementData achievementData;

	void Awake () {
		if (control == null){
			DontDestroyOnLoad(gameObject);	//Do not destroy this object when we load a new scene
			control = this;
			Load();
		} else if (control != this){
			Destroy(gameObject);	//Only one instance allowed
		}
	}

	//Read everything back; a new game where nothing is saved
	public void Load () {
		PuzzleRecord[] records = new PuzzleRecord[Puzzles.puzzles.Length];
		for (int i = 0; i < records.Length; i++){
			records[i] = new PuzzleRecord(PlayerPrefs.GetString("Puzzle" + i));
		}
		AchievementData achievements = new AchievementData();
		for (int i = 0; i < achievements.achievements.Count; i++){
			// Load also gives each achievement its key, Achievement0 onward in constructor order,
			// which Save and MarkSeen rely on.
			achievements.achievements[i].Load(i);
		}

		//Assigned only once everything is read
		pData = records;
		achievementData = achievements;
		points = PlayerPrefs.GetInt("Points");
		maxCompleted = PlayerPrefs.GetInt("MaxCompleted");
		currentCompleted = PlayerPrefs.GetInt("CurrentCompleted");
		volumeMute = PlayerPrefs.GetInt("VolumeMute") == 1;
		AudioListener.volume = volumeMute ? 0 : 1;
	}

	public void Save () {
		for (int i = 0; i < pData.Length; i++){
			PlayerPrefs.SetString("Puzzle" + i, pData[i].ToString());
		}
		for (int i = 0; i < achievementData.achievements.Count; i++){
			achievementData.achievements[i].Save();
		}
		PlayerPrefs.SetInt("Points", points);
		PlayerPrefs.SetInt("MaxCompleted", maxCompleted);
		PlayerPrefs.SetInt("CurrentCompleted", currentCompleted);
		PlayerPrefs.SetInt("VolumeMute", volumeMute ? 1 : 0);
		PlayerPrefs.Save();
	}

	//Count the tap on the current puzzle
	public void NodeToggle (Node node) {
		// currentPuzzle is 1-based, hence the -1.
		pData[GameManager.control.currentPuzzle - 1].taps++;
	}

	//100 points a node, less 10 for each reset and undo, never under 10
	public int GivePoints () {
		PuzzleRecord record = pData[GameManager.control.currentPuzzle - 1];
		// For example, 5 nodes with 2 resets and 1 undo give 500 - 30 = 470. One node with 10
		// resets would give 0, which is raised to 10.
		int gained = Mathf.Max(10, 100 * record.puzzleNodes - 10 * (record.resets + record.undos));
		record.totalPoints += gained;
		points += gained;
		return gained;
	}

	public void PuzzleWin (int index, float time) {
		PuzzleRecord record = pData[index];
		record.puzzleWins++;
		record.skipped = false;
		// A bestTime of 0 or less means no time has been recorded yet.
		if (record.bestTime <= 0 || time < record.bestTime){
			record.bestTime = time;
		}

		//Core puzzles only: the launch plays maxCompleted + 1
		if (index < (int)Puzzles.PuzzleNavOne.LAST_CORE_PUZZLE){
			// index is 0-based, so winning index 4 records 5 completed.
			currentCompleted = index + 1;
			if (currentCompleted > maxCompleted){
				maxCompleted = currentCompleted;
			}
		}

		for (int i = 0; i < achievementData.achievements.Count; i++){
			// This runs after the record and counters change, so the win itself can earn an
			// achievement; Complete does not save.
			if (!achievementData.achievements[i].complete && achievementData.achievements[i].Earned()){
				achievementData.achievements[i].Complete();
			}
		}
	}

	public bool FailLimit () {
		// With skipFails 3, this turns true at the third loss.
		return pData[GameManager.control.currentPuzzle - 1].losses >= GameManager.control.skipFails;
	}

	//An already skipped puzzle, or room for one more unwon skip in its chapter
	public bool CanSkip (int puzzleNumber) {
		if (pData[puzzleNumber - 1].skipped){
			return true;
		}
		// Element 3 is the chapter, counted from 1. With 36 puzzles per chapter, chapter 2 scans
		// indices 36 to 71.
		int chapter = GameManager.control.PuzzlePositions(puzzleNumber)[3];
		int perChapter = GameManager.control.puzzlePerChapter;
		int skips = 0;
		for (int i = (chapter - 1) * perChapter; i < chapter * perChapter && i < pData.Length; i++){
			// A skipped puzzle that is later won no longer counts, which frees room for another
			// skip.
			if (pData[i].skipped && pData[i].puzzleWins < 1){
				skips++;
			}
		}
		// With skipsPerChapter 3, two unwon skips still allow a third.
		return skips < GameManager.control.skipsPerChapter;
	}

	//The first section is open; later ones open once the section before has enough wins
	public bool AvailablePuzzle (int index) {
		int perSection = GameManager.control.puzzlesPerSeciton;
		// Sections are counted across all puzzles. With 6 per section and sectionUnlockAt 4, index
		// 14 is in section 2 and needs 4 wins among indices 6 to 11.
		int section = index / perSection;
		if (section == 0){
			return true;
		}
		int won = 0;
		for (int i = (section - 1) * perSection; i < section * perSection; i++){
			if (pData[i].puzzleWins > 0){
				won++;
			}
		}
		return won >= GameManager.control.sectionUnlockAt;
	}

	public bool OpenBonusPuzzles () {
		// True only once some achievement is complete and some puzzle from LAST_CORE_PUZZLE onward
		// is still unwon.
		if (achievementData.NumCompleted() < 1){
			return false;
		}
		for (int i = (int)Puzzles.PuzzleNavOne.LAST_CORE_PUZZLE; i < pData.Length; i++){
			if (pData[i].puzzleWins < 1){
				return true;
			}
		}
		return false;
	}

	public void UpdateAudioSetting (bool mute) {
		volumeMute = mute;
		AudioListener.volume = mute ? 0 : 1;
		// Writes and flushes only the mute key, without a full Save.
		PlayerPrefs.SetInt("VolumeMute", mute ? 1 : 0);
		PlayerPrefs.Save();
	}

	//One puzzle's record, saved as a comma separated line
	public class PuzzleRecord {
		public int puzzleNodes;
		public int puzzleWins;
		public int totalPoints;
		public bool goldenNode;
		public bool skipped;
		public int resets;
		public int undos;
		public int losses;
		public int taps;
		public float bestTime;

		/// <summary>
		/// The fields in order are nodes, wins, points, golden, skipped, resets, undos, losses,
		/// taps and best time, for example 6,1,560,0,0,2,2,0,14,12.5. Fewer than ten fields leave
		/// every field at its default, and a number that doesn't parse stays 0.
		/// </summary>
		public PuzzleRecord (string saved) {
			string[] v = saved.Split(',');
			if (v.Length < 10){
				return;
			}
			int.TryParse(v[0], out puzzleNodes);
			int.TryParse(v[1], out puzzleWins);
			int.TryParse(v[2], out totalPoints);
			goldenNode = v[3] == "1";
			skipped = v[4] == "1";
			int.TryParse(v[5], out resets);
			int.TryParse(v[6], out undos);
			int.TryParse(v[7], out losses);
			int.TryParse(v[8], out taps);
			// Invariant culture is used on both sides, so 12.5 reads back as 12.5 whatever the
			// machine's decimal separator.
			float.TryParse(v[9], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out bestTime);
		}

		public override string ToString () {
			return puzzleNodes + "," + puzzleWins + "," + totalPoints + "," + (goldenNode ? 1 : 0) + "," + (skipped ? 1 : 0) + ","
				+ resets + "," + undos + "," + losses + "," + taps + "," + bestTime.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		public void MarkReset () { resets++; }
		public void MarkUndo () { undos++; }
		public void PuzzleLose () { losses++; }
		public void SkipPuzzle () { skipped = true; }

		public void ZeroResetsUndos () {
			// Only before the first win; losses are kept.
			if (puzzleWins < 1){
				resets = 0;
				undos = 0;
				taps = 0;
			}
		}
	}

	//A golden node for each section, one for each completed chapter, and the social code
	public class AchievementData {
		public enum KEY { GOLDEN_NODE, CHAPTER, SOCIAL_KEY }
		public List<Achievement> achievements = new List<Achievement>();

		/// <summary>
		/// Creates 43 achievements in a fixed order whose positions are the save keys: 36 golden
		/// nodes, 6 chapters, then the social code. Chapter 2, section 3 gets group 8. Chapters
		/// show images 1 to 6, and the social code shows image 7.
		/// </summary>
		public AchievementData () {
			for (int chapter = 1; chapter <= 6; chapter++){
				for (int section = 1; section <= 6; section++){
					achievements.Add(new Achievement(KEY.GOLDEN_NODE, (chapter - 1) * 6 + section - 1, 0, "Golden Node " + chapter + "." + section,
						"Find the Golden Node of chapter " + chapter + ", section " + section));
				}
			}
			for (int chapter = 1; chapter <= 6; chapter++){
				achievements.Add(new Achievement(KEY.CHAPTER, chapter - 1, chapter, "Chapter " + chapter + " Complete",
					"Disable every network of chapter " + chapter));
			}
			achievements.Add(new Achievement(KEY.SOCIAL_KEY, 0, 7, "Social Code", "Enter the code from our social pages"));
		}

		public int AchievementIndex (KEY key) {
			// Returns -1 when the key is absent; for GOLDEN_NODE it gives the first one, index 0.
			return achievements.FindIndex(a => a.key == key);
		}

		public bool AnyUnseen () {
			return achievements.Exists(a => a.Unseen());
		}

		public int NumCompleted () {
			return achievements.FindAll(a => a.complete).Count;
		}

		//True for the code set on PlayerData, trimmed and case aside; completes the achievement once
		public bool CheckSocialKey (string code) {
			// An empty socialCode never matches, and " abc " would match ABC. Only the first match
			// saves; later matches return true without saving.
			string expected = control.socialCode.Trim().ToUpperInvariant();
			if (code == null || expected.Length == 0 || code.Trim().ToUpperInvariant() != expected){
				return false;
			}
			Achievement social = achievements[AchievementIndex(KEY.SOCIAL_KEY)];
			if (!social.complete){
				social.Complete();
				control.Save();
			}
			return true;
		}

		public class Achievement {
			public KEY key;
			public string title;
			public string description;
			public int imageIndex;
			public bool complete;
			bool seen;
			int group;		//The section or chapter it counts, from 0
			string prefKey;

			public Achievement (KEY k, int g, int image, string t, string d) {
				key = k;
				group = g;
				imageIndex = image;
				title = t;
				description = d;
			}

			public void Load (int index) {
				prefKey = "Achievement" + index;
				// 0 means not complete, 1 complete and unseen, 2 complete and seen.
				int state = PlayerPrefs.GetInt(prefKey);
				complete = state > 0;
				seen = state > 1;
			}

			public void Save () {
				PlayerPrefs.SetInt(prefKey, complete ? (seen ? 2 : 1) : 0);
			}

			public bool Unseen () {
				return complete && !seen;
			}

			public void MarkSeen () {
				if (complete && !seen){
					seen = true;
					// This sets the key only; it is flushed with the next PlayerPrefs.Save.
					Save();
				}
			}

			public string GetProgress () {
				if (key != KEY.CHAPTER){
					return string.Empty;
				}
				// With 20 of 36 won, this reads " (20/36)".
				return " (" + Won() + "/" + GameManager.control.puzzlePerChapter + ")";
			}

			public bool Earned () {
				int perSection = GameManager.control.puzzlesPerSeciton;
				if (key == KEY.GOLDEN_NODE){
					// Group 8 with 6 puzzles per section scans indices 48 to 53, the third section
					// of chapter 2 when chapters hold 36.
					for (int i = group * perSection; i < (group + 1) * perSection; i++){
						if (control.pData[i].goldenNode){
							return true;
						}
					}
					return false;
				}
				// A chapter is earned only when every one of its puzzles is won.
				return key == KEY.CHAPTER && Won() == GameManager.control.puzzlePerChapter;
			}

			int Won () {
				int won = 0;
				for (int i = group * GameManager.control.puzzlePerChapter; i < (group + 1) * GameManager.control.puzzlePerChapter; i++){
					if (control.pData[i].puzzleWins > 0){
						won++;
					}
				}
				return won;
			}

			public void Complete () {
				complete = true;
				AchievementManager.control.DisplayAchievement(imageIndex, title, description);
				// Shows the banner and reports the title; the new state is written by a later
				// Save.
				AnalyticsControl.control.Achievement(GameManager.control.currentPuzzle, control.maxCompleted, title);
			}
		}
	}
}

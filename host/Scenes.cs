// The host's part of the game's scenes: each scene in GameManager.SceneNav order, built in code
// with the objects, tags, components and inspector values the scripts look up; the templates,
// the puzzle prefabs and the animator controllers. Art is blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Puzzle lines from the Puzzles text, keyed by the name before the first "|".
	/// </summary>
	static Dictionary<string, string> definitions;
	/// <summary>
	/// Puzzle templates already built, so each name is built once and every later load gets the
	/// same object.
	/// </summary>
	static Dictionary<string, GameObject> prefabs;

	public static void Register()
	{
		definitions = new Dictionary<string, string>();
		prefabs = new Dictionary<string, GameObject>();
		Resources.loader = null;
		// Lines without a "|" are skipped; a name that appears twice keeps its last line.
		foreach (string line in ((TextAsset)Resources.Load("Puzzles")).text.Split('\n'))
			if (line.Contains("|")) definitions[line.Split('|')[0]] = line;
		// From here on a resource load succeeds only for a puzzle name, building its prefab on
		// first use; any other name gives null.
		Resources.loader = name => definitions.ContainsKey(name) ? Prefab(name) : null;

		SceneManager.builders.Clear();
		SceneManager.builders[0] = Launch;
		for (int chapter = 1; chapter <= 7; chapter++)
		{
			// A copy is made on each pass because a C# for loop has one shared variable; lambdas
			// capturing chapter itself would all see 8 after the loop.
			int c = chapter;
			SceneManager.builders[chapter] = () => Chapter(c);
		}
		SceneManager.builders[8] = LevelSelect;
		SceneManager.builders[9] = Achievements;
		SceneManager.builders[10] = Bonus;
		SceneManager.builders[11] = Credits;
		SceneManager.builders[12] = MainMenu;
	}

	static GameObject Obj(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		// With worldPositionStays false, the local position, rotation and scale stay as set,
		// relative to the parent.
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	static GameObject UI(string name, Transform parent, params Type[] components)
	{
		// Every UI object gets a RectTransform, which the sizeDelta casts further down depend on.
		List<Type> all = new List<Type> { typeof(RectTransform) };
		all.AddRange(components);
		return Obj(name, parent, all.ToArray());
	}

	static Text Label(string name, Transform parent)
	{
		return UI(name, parent, typeof(Text)).GetComponent<Text>();
	}

	// A button wired as the inspector's onClick would be.
	static GameObject Button(string name, Transform parent, Component target, string method, params object[] args)
	{
		GameObject go = UI(name, parent, typeof(Image), typeof(Button));
		go.GetComponent<Button>().onClick.AddListener(target, method, args);
		return go;
	}

	static Sprite[] Blank(int n)
	{
		Sprite[] sprites = new Sprite[n];
		// Each sprite is a separate object named Blank; no art is loaded.
		for (int i = 0; i < n; i++) sprites[i] = new Sprite { name = "Blank" };
		return sprites;
	}

	static GameObject Template(Func<GameObject> build)
	{
		// prefabMode is on only while build runs, so everything build creates is made in that mode
		// and nothing after it is.
		Engine.prefabMode = true;
		GameObject go = build();
		Engine.prefabMode = false;
		return go;
	}

	static RuntimeAnimatorController Controller(string entry = "Idle")
	{
		return new RuntimeAnimatorController { entry = entry };
	}

	static void State(RuntimeAnimatorController c, string name, string next, params StateMachineBehaviour[] behaviours)
	{
		// A state with a next gets 12 frames; a state without one gets 0 frames and a null next.
		c.states.Add(new RuntimeAnimatorController.State { name = name, frames = next == null ? 0 : 12, next = next, behaviours = behaviours });
	}

	static void Go(RuntimeAnimatorController c, string from, string trigger, string boolName, string to)
	{
		c.transitions.Add(new RuntimeAnimatorController.Transition { from = from, trigger = trigger, boolName = boolName, to = to });
	}

	static Animator Animate(GameObject go, RuntimeAnimatorController c)
	{
		// Reuses an Animator the object already has, as Canvases and Background do, rather than
		// adding a second one.
		Animator a = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
		a.runtimeAnimatorController = c;
		return a;
	}

	// 0: the persistent managers, the launch menu and the logo.
	static void Launch()
	{
		GameManager gm = Obj("GameManager", null, typeof(GameManager)).GetComponent<GameManager>();
		Obj("LoadingIcon", gm.transform, typeof(SpriteRenderer));
		gm.helpURL = "https://example.com/help";
		gm.twitterURL = "https://example.com/social";
		gm.iOSURL = "https://example.com/store/ios";
		gm.androidURL = "https://example.com/store/android";
		gm.amazonURL = "https://example.com/store/amazon";
		gm.hintsActive = true;
		// These values drive PlayerData's rules. With sectionUnlockAt 4, a section opens once 4 of
		// the 6 puzzles before it are won. With skipFails 3, FailLimit turns true at the third
		// loss. skipsPerChapter 3 allows three unwon skips per chapter.
		gm.puzzlesPerSeciton = 6;
		gm.sectionsPerChapter = 6;
		gm.skipFails = 3;
		gm.sectionUnlockAt = 4;
		gm.skipsPerChapter = 3;

		// The code that CheckSocialKey compares entries against.
		Obj("PlayerData", null, typeof(PlayerData)).GetComponent<PlayerData>().socialCode = "HELLO17R";

		GameObject analytics = Obj("AnalyticsControl", null, typeof(AnalyticsControl), typeof(GoogleAnalyticsV3));
		// Links the two components that sit on the same object.
		analytics.GetComponent<AnalyticsControl>().googleAnalytics = analytics.GetComponent<GoogleAnalyticsV3>();
		analytics.GetComponent<AnalyticsControl>().analyticsActive = true;

		GameObject achievements = UI("AchievementManager", null, typeof(Animator), typeof(AchievementManager));
		AchievementManager am = achievements.GetComponent<AchievementManager>();
		Label("FoundText", achievements.transform);
		Label("SectionText", achievements.transform);
		Label("DetailText", achievements.transform);
		UI("AchievementItems", achievements.transform);
		Button("AchievementReviewDone", achievements.transform, am, "AchievementReviewDone");
		am.achievementGap = 120;
		am.achievementDisplayTime = 3;
		am.achievementImages = Blank(10);
		am.achievementTemplate = Template(() =>
		{
			GameObject banner = UI("AchievementBanner", null);
			UI("Image", banner.transform, typeof(Image));
			Label("Title", banner.transform);
			Label("Description", banner.transform);
			UI("GoldenStar", banner.transform, typeof(Image));
			return banner;
		});

		Obj("LaunchMenu", null, typeof(LaunchMenuControl));
		RuntimeAnimatorController logo = Controller("Logo");
		// The logo plays its Logo state with LogoExit attached, then rests in Done.
		State(logo, "Logo", "Done", new LogoExit());
		State(logo, "Done", null);
		Animate(Obj("Logo", null, typeof(SpriteRenderer)), logo);
	}

	// 1-7: chapters 1-6 and the bonus chapter.
	static void Chapter(int chapter)
	{
		GameObject system = Obj("GraphicsSystem", null, typeof(GraphicsSystemControl));
		// Tagged MainCamera so that Camera.main, which Host's tap and swipe project through, finds
		// it. It sits 10 units back along z.
		GameObject camera = Obj("MainCamera", system.transform, typeof(Camera), typeof(SpecialFXController), typeof(FrameCapture), typeof(Animator));
		camera.tag = "MainCamera";
		camera.transform.localPosition = new Vector3(0, 0, -10);
		Obj("CameraBackdrop", camera.transform);
		Obj("CameraFrame", camera.transform);
		SpecialFXController fx = camera.GetComponent<SpecialFXController>();
		fx.hackMixer = new AudioMixer();
		fx.defaultHackingLevel = 0;
		fx.quietHackingLevel = -20;
		Obj("TapFX", system.transform, typeof(AudioSource));
		Obj("Lights", system.transform, typeof(Animator));
		Obj("SoundFX", system.transform, typeof(Animator));
		GameObject golden = Obj("SectionGoldenNode", system.transform);
		Obj("GoldenNodeRing", golden.transform);
		Obj("GoldenNodeCore", golden.transform);
		Obj("GoldenNodeDisplay", system.transform, typeof(Animator));

		GameObject canvases = UI("Canvases", system.transform, typeof(Animator), typeof(UIButtonFunctions), typeof(UIManager));
		// The canvas is scaled by 0.01, so sizes and offsets in its children count a hundredth as
		// much in world units.
		canvases.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		UIManager ui = canvases.GetComponent<UIManager>();
		UIButtonFunctions buttons = canvases.GetComponent<UIButtonFunctions>();
		ui.promptTextColor = Color.white;
		ui.failTextColor = new Color(1, 0, 0, 1);
		Animate(canvases, Hud());
		Label("Text_GoldenNodeFound", canvases.transform);
		Button("RestartButton", canvases.transform, buttons, "Reset");
		Button("NextButton", canvases.transform, buttons, "Next");
		Button("HelpButton", canvases.transform, buttons, "HelpButton");
		Button("HackButton", canvases.transform, buttons, "DeveloperCheat");
		Button("MenuButton", canvases.transform, buttons, "MenuButtion");
		UI("ProgressBar", canvases.transform, typeof(Slider));
		GameObject end = UI("EndMessage", canvases.transform);
		foreach (string name in new[] { "EndPoints", "EndProgress", "EndPrompt" }) Label(name, end.transform);
		GameObject sectionEnd = UI("SectionEndMessage", canvases.transform);
		foreach (string name in new[] { "SectionRange", "SectionProgress", "SectionPrompt", "SectionTitle", "SectionPoints" }) Label(name, sectionEnd.transform);
		foreach (string name in new[] { "CurtainTitle", "CurtainText", "Text_MovesRemaining", "Text_Puzzle", "ReactionPost" }) Label(name, canvases.transform);
		UI("MoveNotices", canvases.transform);

		GameObject dialogScreen = UI("HUD_Screen_Dialog", canvases.transform, typeof(BoxCollider));
		dialogScreen.tag = "DialogScreen";
		// ScreenPoint aims taps at this center. Scaled by the canvas, local z -300 lands at world
		// z -3, in front of the camera at -10.
		dialogScreen.GetComponent<BoxCollider>().center = new Vector3(0, 0, -300);
		dialogScreen.GetComponent<BoxCollider>().size = new Vector3(100, 100, 10);
		GameObject dialogObjects = UI("DialogObjects", dialogScreen.transform, typeof(DialogManager));
		((RectTransform)dialogObjects.transform).sizeDelta = new Vector2(600, 0);
		DialogManager dialog = dialogObjects.GetComponent<DialogManager>();
		dialog.numReactionPosts = 6;
		dialog.text = new string[0];
		dialog.sheDialogBox = DialogBox("sHEDialog");
		dialog.heDialogBox = DialogBox("HEDialog");
		dialog.alphanetDialogBox = DialogBox("AlphaNetDialog");
		dialog.playerDialogBox = DialogBox("PlayerDialog");
		dialog.tempDialogBox = DialogBox("TapDialog");

		GameObject popUp = UI("PopUpMenu", canvases.transform, typeof(PopUpMenu));
		PopUpMenu menu = popUp.GetComponent<PopUpMenu>();
		Button("Skip", popUp.transform, menu, "SkipPuzzle");
		Label("PopUpMenuText", popUp.transform);
		Button("HelpPage", popUp.transform, menu, "Help");
		// Close calls ShowHelpMenu with false; the other two popup buttons pass no arguments.
		Button("Close", popUp.transform, menu, "ShowHelpMenu", false);

		GameObject tutorial = UI("TutorialObjects", canvases.transform, typeof(TutorialIndicator));
		tutorial.GetComponent<TutorialIndicator>().tutorialActive = true;
		// Only UpperText is marked topText; LowerText keeps the default.
		UI("UpperText", tutorial.transform, typeof(Text), typeof(TutorialText)).GetComponent<TutorialText>().topText = true;
		UI("LowerText", tutorial.transform, typeof(Text), typeof(TutorialText));
		// Made without a parent and then attached with worldPositionStays true, so SetParent keeps
		// its world placement rather than its local values.
		Obj("Arrow", null, typeof(SpriteRenderer)).transform.SetParent(tutorial.transform, true);
		// Texts under NodeLabels are left out of Host's show, which prints them beside their nodes
		// instead.
		UI("NodeLabels", canvases.transform);

		ui.moveNoticeTemplate = Template(() =>
		{
			GameObject notice = UI("MoveNotice", null, typeof(Text), typeof(MoveNotice));
			MoveNotice n = notice.GetComponent<MoveNotice>();
			n.transitionTimer = 1;
			n.verticalMovement = 1;
			n.useMoveColor = new Color(1, 0.3f, 0.3f, 1);
			n.getMoveColor = new Color(0.3f, 1, 0.3f, 1);
			return notice;
		});

		GameObject background = Obj("Background", null, typeof(Animator), typeof(BackgroundControl));
		background.GetComponent<BackgroundControl>().chapter = chapter;
		RuntimeAnimatorController b = Controller();
		State(b, "BackgroundEnter", "Idle", new BackgroundEnter());
		State(b, "ChapterTransition", "Idle", new ChapterTransition());
		// The BackgroundIntro trigger runs BackgroundEnter and the BackgroundExit trigger runs
		// ChapterTransition; each then returns to Idle.
		Go(b, null, "BackgroundIntro", null, "BackgroundEnter");
		Go(b, null, "BackgroundExit", null, "ChapterTransition");
		Animate(background, b);

		Obj("Puzzle", null, typeof(PuzzleManager), typeof(CenterPuzzle)).GetComponent<PuzzleManager>().testPuzzle = 1;
		Obj("PuzzleArea", null).transform.localScale = new Vector3(10, 14, 1);
	}

	static RuntimeAnimatorController Hud()
	{
		RuntimeAnimatorController c = Controller();
		// Each behaviour state returns to Idle, except the two curtain endings, which go to Closed
		// and stay there.
		State(c, "CurtainIntro", "Idle", new CurtainOpened());
		State(c, "PuzzleLoad", "Idle", new SpecialFXPuzzleLoad());
		State(c, "PuzzleUnload", "Idle", new SpecialFXPuzzleUnload());
		State(c, "SectionSummary", null);
		State(c, "LoadNextPuzzle", "Idle", new LoadNextPuzzle());
		State(c, "CurtainClose", "Closed", new CurtainClose());
		State(c, "CurtainExit", "Closed", new ExitBackground());
		State(c, "Closed", null);
		Go(c, null, "CurtainIntro", null, "CurtainIntro");
		Go(c, null, "PlayPuzzle", null, "PuzzleLoad");
		Go(c, null, "Win", null, "PuzzleUnload");
		// Two LoadNext transitions leave Idle. The one that also needs the SectionEndPuzzle bool
		// is added first and goes to SectionSummary; the other goes straight to LoadNextPuzzle.
		Go(c, "Idle", "LoadNext", "SectionEndPuzzle", "SectionSummary");
		Go(c, "Idle", "LoadNext", null, "LoadNextPuzzle");
		Go(c, "SectionSummary", "LoadNext", null, "LoadNextPuzzle");
		// The HUDTerminate bool closes the curtain from Idle or from SectionSummary, which
		// otherwise waits for LoadNext.
		Go(c, "Idle", null, "HUDTerminate", "CurtainClose");
		Go(c, "SectionSummary", null, "HUDTerminate", "CurtainClose");
		Go(c, null, "CurtainExit", null, "CurtainExit");
		return c;
	}

	// A dialog box: an Image with its Text as the first child.
	static GameObject DialogBox(string name)
	{
		return Template(() =>
		{
			GameObject box = UI(name, null, typeof(Image));
			((RectTransform)box.transform).sizeDelta = new Vector2(600, 60);
			Label("Message", box.transform);
			return box;
		});
	}

	// A puzzle's prefab from its line: NAME|SOLUTION|NODE[:KIND] ...|A-B or A~B (quantum) ...
	static GameObject Prefab(string name)
	{
		// Every load of one name returns the same cached template.
		if (prefabs.TryGetValue(name, out GameObject cached)) return cached;
		// Index 0 is the name, 1 the solution, 2 the nodes and 3 the edges.
		string[] parts = definitions[name].Split('|');
		GameObject root = Template(() =>
		{
			GameObject puzzle = Obj(name, null, typeof(PuzzleData));
			puzzle.GetComponent<PuzzleData>().solution = int.Parse(parts[1]);
			// A name ending in G marks a golden node puzzle.
			puzzle.GetComponent<PuzzleData>().goldenNodePuzzle = name.EndsWith("G");
			string[] nodes = parts[2].Split(' ');
			// Nodes sit on a circle that gives each about 3.2 units of arc, with a radius never
			// under 2. Six nodes give 3.2·6/2π ≈ 3.06; three nodes give 1.53, which is raised to
			// 2.
			float radius = Math.Max(2f, 3.2f * nodes.Length / (2 * (float)Math.PI));
			Vector3[] at = new Vector3[nodes.Length];
			for (int i = 0; i < nodes.Length; i++)
			{
				// Node 0 is at the top and the rest follow clockwise: with 4 nodes, node 1 is at
				// angle 0, to the right.
				double angle = Math.PI / 2 - 2 * Math.PI * i / nodes.Length;
				at[i] = new Vector3((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius, 0);
				string[] kind = nodes[i].Split(':');
				GameObject node = Obj(kind[0], puzzle.transform, typeof(SphereCollider), typeof(Node));
				node.tag = "Node";
				node.transform.localPosition = at[i];
				Node n = node.GetComponent<Node>();
				// Kinds are s for super, b for blocking, y for yin and g for yang; no kind, or any
				// other letter, leaves a plain node.
				string k = kind.Length > 1 ? kind[1] : "";
				n.superNode = k == "s";
				n.blockingNode = k == "b";
				n.yinNode = k == "y";
				n.yangNode = k == "g";
				GameObject ring = Obj("Ring", node.transform, typeof(MeshRenderer), typeof(MeshFilter), typeof(Animator));
				// Body and Eye start with their renderers off.
				Obj("Body", ring.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>().enabled = false;
				Obj("Eye", ring.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>().enabled = false;
				Obj("Outer", Obj("OuterRing", node.transform).transform, typeof(MeshRenderer));
				Obj("Sparks", node.transform, typeof(ParticleSystem));
				UI("Label", node.transform, typeof(Text));
			}
			// Trim drops the carriage return that splitting the text on \n alone can leave at the
			// end of a line; otherwise it would end up in the last edge's name.
			foreach (string pair in parts[3].Trim().Split(' '))
			{
				bool quantum = pair.Contains("~");
				// The ends are 0-based indices into the node list: "0~2" is a quantum edge between
				// the first and third nodes.
				string[] ends = pair.Split('-', '~');
				Vector3 a = at[int.Parse(ends[0])], b = at[int.Parse(ends[1])];
				Vector3 along = b - a;
				GameObject edge = Obj("Edge_" + ends[0] + "_" + ends[1], puzzle.transform, typeof(MeshRenderer), typeof(Edge), typeof(DetectConnected));
				edge.tag = "Edge";
				edge.GetComponent<Edge>().quantumEntangle = quantum;
				// The edge is centred between its nodes and turned so its local y axis runs from A
				// to B. For A at (0, r) and B at (0, -r), along is (0, -2r), the angle is 180
				// degrees and the y scale is r, half the distance.
				edge.transform.localPosition = a + along * 0.5f;
				edge.transform.localRotation = Quaternion.Euler(0, 0, (float)(Math.Atan2(-along.x, along.y) * 180 / Math.PI));
				edge.transform.localScale = new Vector3(1, along.magnitude / 2, 1);
				Obj("HalfA", edge.transform, typeof(MeshRenderer));
				Obj("HalfB", edge.transform, typeof(MeshRenderer));
				Obj("Pulse", edge.transform, typeof(Animator));
				Obj("Pulse2", edge.transform, typeof(Animator));
				Obj("Sparks", edge.transform, typeof(ParticleSystem));
				// SuperGlow starts inactive.
				Obj("SuperGlow", edge.transform).SetActive(false);
			}
			return puzzle;
		});
		prefabs[name] = root;
		return root;
	}

	// 8: the level select, a button for each puzzle of a chapter.
	static void LevelSelect()
	{
		GameObject canvas = UI("MenuCanvas", null, typeof(LevelSelectMenu));
		LevelSelectMenu menu = canvas.GetComponent<LevelSelectMenu>();
		menu.levelImages = Blank(3);
		Label("ChapterText", canvas.transform);
		for (int i = 0; i < 6; i++)
		{
			// Names put the section before a fixed 0. Section 2's golden node is
			// SectionGoldenNode_201, and its fourth button is PuzzleButton_203, which loads level
			// 2·6+3 = 15.
			GameObject golden = UI("SectionGoldenNode_" + i + "01", canvas.transform, typeof(Animator));
			Obj("GoldenNodeRing", golden.transform);
			Obj("GoldenNodeCore", golden.transform);
			for (int j = 0; j < 6; j++) Label("Number", Button("PuzzleButton_" + i + "0" + j, canvas.transform, menu, "LoadLevel", i * 6 + j).transform);
		}
		// The chapter arrows pass -1 and +1 to UpdateMenu.
		Button("PreviousChapter", canvas.transform, menu, "UpdateMenu", -1);
		Button("NextChapter", canvas.transform, menu, "UpdateMenu", 1);
		Button("AchievementsButton", canvas.transform, menu, "LoadAchievementMenu");
		Button("MenuButton", canvas.transform, menu, "MenuButtion");
	}

	// 9: the achievements, a row each, and the social code.
	static void Achievements()
	{
		GameObject canvas = UI("MenuCanvas", null, typeof(AchievementMenu));
		AchievementMenu menu = canvas.GetComponent<AchievementMenu>();
		menu.achievementGap = 100;
		menu.achievementImages = Blank(11);
		UI("MenuObjects", canvas.transform);
		Button("MenuButton", canvas.transform, menu, "MenuButtion");
		menu.achievementTemplate = Template(() =>
		{
			GameObject row = UI("AchievementRow", null, typeof(Image), typeof(Button), typeof(AchButtFunctions));
			AchButtFunctions functions = row.GetComponent<AchButtFunctions>();
			// Tapping a row calls EnterCode. The CheckCode button in the row's CodePanel sits
			// beside the CodeInput field, which Host's type command fills.
			row.GetComponent<Button>().onClick.AddListener(functions, "EnterCode");
			UI("Image", row.transform, typeof(Image));
			Label("Title", row.transform);
			Label("Description", row.transform);
			GameObject code = UI("CodePanel", row.transform);
			UI("CodeInput", code.transform, typeof(InputField));
			Button("CheckCode", code.transform, functions, "CheckCode");
			return row;
		});
	}

	// 10: the bonus menu, a card for each bonus puzzle, tapped through the camera.
	static void Bonus()
	{
		// The bonus scene builds its own camera tagged MainCamera, and taps on the cards are
		// projected through it.
		GameObject camera = Obj("MainCamera", null, typeof(Camera));
		camera.tag = "MainCamera";
		camera.transform.localPosition = new Vector3(0, 0, -10);
		GameObject canvas = UI("MenuCanvas", null, typeof(SecretMenu));
		canvas.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		SecretMenu menu = canvas.GetComponent<SecretMenu>();
		menu.shiftDistance = 150;
		menu.dropDistance = 200;
		menu.scrollTolerance = 10;
		menu.achievementImages = Blank(3);
		UI("MenuObjects", canvas.transform);
		Button("MenuButton", canvas.transform, menu, "MenuButtion");
		menu.secretNetworkTemplate = Template(() =>
		{
			GameObject card = UI("SecretNetwork", null);
			// Each card button has a 100 by 100 box collider with a zero center, so ScreenPoint
			// aims at the button's own position.
			GameObject button = UI("CardButton", card.transform, typeof(ButtonData), typeof(Image), typeof(BoxCollider));
			button.tag = "SecretPuzzleButton";
			button.GetComponent<BoxCollider>().size = new Vector3(100, 100, 10);
			Label("Counter", card.transform);
			return card;
		});
	}

	// 11: the credits.
	static void Credits()
	{
		GameObject credits = UI("CreditMenu", null, typeof(Text), typeof(AudioSource), typeof(Animator), typeof(CreditMenu));
		credits.GetComponent<CreditMenu>().standardWaitTime = 0.02f;
		credits.GetComponent<CreditMenu>().longWaitTime = 0.4f;
		RuntimeAnimatorController c = Controller();
		State(c, "CreditExit", "Idle", new CreditExit());
		// The Exit trigger runs CreditExit, then returns to Idle.
		Go(c, null, "Exit", null, "CreditExit");
		Animate(credits, c);
	}

	// 12: the main menu, a button for each of MainMenu's public methods.
	static void MainMenu()
	{
		GameObject main = UI("MainMenu", null, typeof(MainMenu));
		MainMenu menu = main.GetComponent<MainMenu>();
		menu.volumeMute = new Sprite { name = "VolumeMute" };
		menu.volumeActive = new Sprite { name = "VolumeActive" };
		UI("Task_NotificationIcon", main.transform, typeof(Image));
		UI("AlphaPuzzle_ NotificationIcon", main.transform, typeof(Image));
		UI("AudioIcon", main.transform, typeof(Image));
		// Each button is named after the method it calls, so "press LevelSelect" runs
		// MainMenu.LevelSelect.
		foreach (string method in new[] { "LevelSelect", "ToggleAudio", "MenuButtion", "Back", "AchievementMenu", "SolutionHelp", "RateUs", "Twitter", "SecretLevels", "LevelUnlock", "ClearData" })
			Button(method, main.transform, menu, method);
	}
}

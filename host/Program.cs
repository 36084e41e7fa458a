// The start: loads the game's scenes into the engine stand-in and plays them from typed commands,
// one a line, from standard input or from a file given as argument.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Arguments are read in order: --data takes the next one as the data folder, and any other
	/// argument opens a command file in place of standard input, the last one winning.
	/// </summary>
	public static void Main(string[] args)
	{
		string data = Path.Combine(Path.GetTempPath(), "network-puzzle");
		TextReader input = Console.In;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data") data = args[++i];
			else input = new StreamReader(args[i]);
		}
		Start(data);
		string line;
		// Runs until input ends, quit is typed or the game asks to quit. A failing command, such
		// as one missing an argument, prints only its innermost exception's message, and the next
		// line still runs.
		while (!Application.quitRequested && (line = input.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			try
			{
				if (!Execute(line)) break;
			}
			catch (Exception e)
			{
				Console.WriteLine(e.GetBaseException().Message);
			}
		}
		PlayerPrefs.Save();
	}

	/// <summary>A new start of the game on a data folder: the saved progress and FrameCapture's output.</summary>
	public static void Start(string dataFolder)
	{
		Engine.Reset(1);
		Directory.CreateDirectory(dataFolder);
		// From here on, relative paths such as the capture output resolve inside the data folder.
		Environment.CurrentDirectory = dataFolder;
		PlayerPrefs.path = Path.Combine(dataFolder, "PlayerPrefs.txt");
		GoogleAnalyticsV3.events.Clear();
		// Register fills the builder table that scene numbers map to, so it comes before the first
		// LoadLevel.
		Scenes.Register();
		Application.LoadLevel(0);
		Engine.EndOfFrame();
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !Application.quitRequested; i++) Engine.Frame();
	}

	/// <summary>The K-th active object of that name, counted from 0.</summary>
	static GameObject Named(string name, int k)
	{
		// Matches count in FindObjectsOfType order: with k = 1 the first match only lowers k to 0,
		// and the second match is returned.
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t.name == name && k-- == 0) return t.gameObject;
		Console.WriteLine("No active object " + name);
		return null;
	}

	static Vector3 ScreenPoint(GameObject go)
	{
		Vector3 at = go.transform.position;
		// A collider's center wins over the pivot, and a box's over a sphere's. Camera.main then
		// needs an object tagged MainCamera.
		if (go.GetComponent<SphereCollider>() is SphereCollider s) at = go.transform.TransformPoint(s.center);
		if (go.GetComponent<BoxCollider>() is BoxCollider b) at = go.transform.TransformPoint(b.center);
		return Camera.main.WorldToScreenPoint(at);
	}

	/// <summary>Runs one command; false once it was quit.</summary>
	public static bool Execute(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		// rest keeps the inner spacing after the first word, so button names with spaces can be
		// pressed.
		string rest = w.Length > 1 ? line.Trim().Substring(w[0].Length).Trim() : "";
		GameObject go;
		switch (w[0])
		{
			case "frames":
				Frames(int.Parse(w[1]));
				break;
			case "tap":
				go = Named(w[1], w.Length > 2 ? int.Parse(w[2]) : 0);
				if (go == null) break;
				Vector3 p = ScreenPoint(go);
				// Press and release fall in separate frames, with one more frame after, so each is
				// seen on a frame of its own.
				Input.Press(p);
				Frames(1);
				Input.Release(p);
				Frames(1);
				break;
			case "swipe":
				go = Named(w[1], 0);
				if (go == null) break;
				Vector3 from = ScreenPoint(go);
				// dy is in screen pixels, upward: with 200 the pointer goes down at the object, is
				// at +100 the next frame and is released at +200.
				float dy = float.Parse(w[2], CultureInfo.InvariantCulture);
				Input.Press(from);
				Frames(1);
				Input.mousePosition = from + new Vector3(0, dy / 2, 0);
				Frames(1);
				Input.Release(from + new Vector3(0, dy, 0));
				Frames(1);
				break;
			case "press":
				Button button = null;
				// The first enabled, interactable button of that exact name is used.
				foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
					if (b.name == rest && b.interactable && b.enabled) { button = b; break; }
				if (button == null) { Console.WriteLine(rest + " is not an active, interactable button"); break; }
				button.onClick.Invoke();
				Frames(1);
				break;
			case "type":
				go = Named(w[1], 0);
				// "type CodeInput ab cd" sets the field to "ab cd"; with no text after the name
				// the field is emptied.
				if (go != null) go.GetComponent<InputField>().text = w.Length > 2 ? rest.Substring(w[1].Length).Trim() : "";
				break;
			case "key":
				if (w[1] == "escape") Input.PressKey(KeyCode.Escape);
				Frames(1);
				break;
			case "call":
				go = Named(w[1], 0);
				if (go != null) Call(go, w[2], w[3..]);
				break;
			case "add":
				go = Named(w[1], 0);
				// Found by full type name in the assembly that holds GameManager.
				Type type = typeof(GameManager).Assembly.GetType(w[2]);
				if (go != null && type != null) go.AddComponent(type);
				else if (type == null) Console.WriteLine("No component " + w[2]);
				break;
			case "show":
				Show();
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("Commands: frames N, tap NAME [K], swipe NAME DY, press BUTTON, type NAME TEXT, key escape, call NAME METHOD [ARGS], add NAME COMPONENT, show, quit");
				break;
		}
		return !Application.quitRequested;
	}

	// What an animation event or a developer's button does: a public method of one of its components.
	static void Call(GameObject go, string method, string[] args)
	{
		foreach (Component c in go.GetComponentsInChildren<Component>())
		{
			// Only the object's own components count, not those of its children.
			if (c.gameObject != go) continue;
			foreach (MethodInfo m in c.GetType().GetMethods())
			{
				ParameterInfo[] ps = m.GetParameters();
				// The first public method in GetMethods order with that name and argument count is
				// the only one tried.
				if (m.Name != method || ps.Length != args.Length) continue;
				object[] values = new object[ps.Length];
				// Words convert with invariant culture, so 2.5 reads the same on any machine. A
				// word that doesn't convert throws, and Main prints the message.
				for (int i = 0; i < ps.Length; i++) values[i] = Convert.ChangeType(args[i], ps[i].ParameterType, CultureInfo.InvariantCulture);
				object result = m.Invoke(c, values);
				if (m.ReturnType == typeof(void)) return;
				List<string> shown = new List<string>();
				// Collections print their items joined by commas; a string prints whole.
				if (result is IEnumerable list && !(result is string)) foreach (object o in list) shown.Add(o.ToString());
				else shown.Add(Convert.ToString(result, CultureInfo.InvariantCulture));
				Console.WriteLine(method + " = " + string.Join(", ", shown));
				return;
			}
		}
		Console.WriteLine("No method " + method + " with " + args.Length + " arguments on " + go.name);
	}

	// A text picture of the screen: the scene, the texts, the buttons and the nodes.
	static void Show()
	{
		Console.WriteLine("Scene " + Application.loadedLevel);
		// Node labels are skipped here and printed with their nodes below; line breaks show as " /
		// ".
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
			if (t.enabled && t.text.Trim().Length > 0 && t.transform.parent?.name != "NodeLabels")
				Console.WriteLine("  " + t.name + ": " + t.text.Replace("\n", " / "));
		List<string> buttons = new List<string>();
		foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
			buttons.Add("[" + b.name + (b.interactable ? "]" : " (locked)]"));
		if (buttons.Count > 0) Console.WriteLine("  Buttons: " + string.Join(" ", buttons));
		foreach (Node n in UnityEngine.Object.FindObjectsOfType<Node>())
		{
			string label = n.nodeLabel == null ? "" : n.nodeLabel.GetComponent<Text>().text;
			// Only the first kind that applies is shown, in the order super, blocking, yin, yang,
			// quantum; a quantumLinkNode of -1 means none.
			string kind = n.superNode ? " super" : n.blockingNode ? " blocking" : n.yinNode ? " yin" : n.yangNode ? " yang" : n.quantumLinkNode != -1 ? " quantum" : "";
			Console.WriteLine("  " + n.name + kind + " [" + label + "]" + (n.selected ? " selected" : "") + (n.disabled ? " disabled" : "") + (n.isLocked ? " locked" : ""));
		}
	}
}

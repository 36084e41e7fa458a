using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the start command on its own data folder, driven by the same typed commands.
/// </summary>
public sealed class Play : IDisposable
{
	static readonly string[] solutions = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Solutions.txt"));
	public readonly string data = Path.Combine(Path.GetTempPath(), "np-test-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	/// <summary>Saved preferences as KEY=VALUE words.</summary>
	public Play(string prefs = "")
	{
		Directory.CreateDirectory(data);
		File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"), prefs.Replace(' ', '\n'));
		Console.SetOut(output);
		Host.Start(data);
	}

	/// <summary>A saved game whose next puzzle is n, launched, its dialog read and closed.</summary>
	public static Play At(int n, string prefs = "")
	{
		Play p = new Play("MaxCompleted=" + (n - 1) + " " + prefs);
		p.Do("frames 60");
		p.ReadDialog();
		return p;
	}

	public void ReadDialog()
	{
		for (int i = 0; i < 6; i++) Do("tap HUD_Screen_Dialog");
		Do("swipe HUD_Screen_Dialog 100", "frames 80");
	}

	public string Do(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string c in commands) Host.Execute(c);
		return output.ToString().Substring(from);
	}

	/// <summary>Taps a winning cover of puzzle n; "A/B" taps whichever still has an uncovered edge.</summary>
	public void Solve(int n)
	{
		for (int i = 0; i < 50 && !GameManager.control.puzzleTransitionComplete; i++) Do("frames 10");
		foreach (string tap in solutions[n - 1].Split(' '))
		{
			string[] either = tap.Split('/');
			string name = either.Length > 1 && Node(either[0]).CurrentDegree() == 0 ? either[1] : either[0];
			Do("tap " + name, Node(name).SpecialNode() ? "frames 15" : "frames 0");
		}
		Do("frames 15");
	}

	public static Node Node(string name) { return GameObject.Find(name).GetComponent<Node>(); }
	public static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
	public static string Label(string node) { return Node(node).nodeLabel.GetComponent<Text>().text; }
	public static PlayerData.PuzzleRecord Record(int n) { return PlayerData.control.pData[n - 1]; }

	public void Dispose()
	{
		Console.SetOut(console);
		Environment.CurrentDirectory = Path.GetTempPath();
		Directory.Delete(data, true);
	}
}

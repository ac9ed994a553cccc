// The start: does the host's part of the engine. It builds the scenes by name, runs the frames and turns typed
// lines into key presses and button clicks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class host
{
	public const int maxFrames = 3000;
	static readonly List<string> loads = new List<string>();
	static string scene;

	public static void Main()
	{
		PlayerPrefs.UseFile("playerprefs.txt");
		Console.WriteLine(Start());
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
			if (line.Trim().Length > 0)
				Console.WriteLine(Command(line.Trim()));
	}

	// Loads the first scene and plays until a level waits for its first move.
	public static string Start(string first = "intro")
	{
		Physics.IgnoreLayerCollision(0, scenes.hintLayer);
		Engine.Start(scenes.Build, first);
		scene = first;
		loads.Clear();
		loads.Add(first);
		Settle();
		return Report();
	}

	public static string Command(string command)
	{
		var words = command.Split(' ');
		if (words[0] == "wait")
			Frames(int.Parse(words[1]));
		else if (words[0] == "click")
		{
			var b = GameObject.Find(words[1]);
			if (b && b.GetComponent<Button>() && b.GetComponent<Button>().interactable)
				b.GetComponent<Button>().onClick.Invoke();
			Frames(1);
			Settle();
		}
		else
		{
			Press(words[0]);
			Settle();
		}
		return Report();
	}

	// Holds a key for two frames, then releases it for one.
	public static void Press(string key)
	{
		Input.SetKey(key, true);
		Frames(2);
		Input.SetKey(key, false);
		Frames(1);
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n && !Application.isQuitting; i++)
		{
			Engine.Frame();
			string now = SceneManager.GetActiveScene().name;
			if (now != scene)
				loads.Add(scene = now);
		}
	}

	// Runs frames until a level is playing, paused or waiting with its player standing still and alive.
	public static void Settle()
	{
		int still = 0;
		Vector3 last = Vector3.zero;
		for (int i = 0; i < maxFrames && !Application.isQuitting && still < 20; i++)
		{
			Frames(1);
			var player = Level() ? stateManager.FindPlayer() : null;
			bool calm = player && player.GetComponent<Collider>().enabled && player.transform.position == last
				&& (stateManager.CompareState(1) || stateManager.CompareState(3) || stateManager.CompareState(9))
				&& !UnityEngine.Object.FindObjectsOfType<floorMoveableInteraction>().Any(f => f.IsMoving());
			still = calm ? still + 1 : 0;
			if (player) last = player.transform.position;
		}
	}

	static bool Level()
	{
		int n;
		return int.TryParse(SceneManager.GetActiveScene().name, out n) && n % 10 != 0 && n < 40;
	}

	// One line: the scene, the state, the time and the current player's position, with any loads or quit.
	static string Report()
	{
		string line = "scene " + SceneManager.GetActiveScene().name;
		if (Level())
			line += " state " + stateManager.GetState() + " time " + stateManager.GetTime() + " player " + stateManager.FindPlayer().transform.position;
		if (loads.Count > 0)
			line += " loaded " + string.Join(", ", loads);
		loads.Clear();
		if (Application.isQuitting)
			line += " quit";
		return line;
	}
}

/*
 * Shared helpers: level starts a scene on empty PlayerPrefs, keys sends space-separated commands
 * and returns the last reply, and near and until assert on the running game.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game the way the example does, with fresh PlayerPrefs.
static class play
{
	public static string level(string scene = "11", Action setup = null, int highest = 0)
	{
		PlayerPrefs.UseFile(null);
		if (highest > 0) PlayerPrefs.SetInt("highestLevel", highest);
		// Only a setup action takes the Engine.Start path, so setup can move objects before
		// settling; that path also stops layer 0 colliding with scenes.hintLayer and returns an
		// empty log.
		if (setup == null) return host.Start(scene);
		Physics.IgnoreLayerCollision(0, scenes.hintLayer);
		Engine.Start(scenes.Build, scene);
		setup();
		host.Settle();
		return "";
	}

	public static string keys(string list)
	{
		string last = null;
		foreach (var command in list.Split(' ')) last = host.Command(command);
		return last;
	}
	public static GameObject find(string name) => GameObject.Find(name);
	public static T get<T>(string name) => find(name).GetComponent<T>();
	public static Vector3 at(string name) => find(name).transform.position;
	public static movePlayer player => stateManager.FindPlayer();
	public static void near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"expected {expected}, got {actual}");

	// Runs frames until the test holds, at most max.
	public static int until(Func<bool> done, int max = 600)
	{
		// Returns frames run, 0 when done already holds; past max the assert fails.
		int n = 0;
		while (!done() && n++ < max) host.Frames(1);
		Assert.True(done(), "never happened");
		return n;
	}
}

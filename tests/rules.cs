/*
 * Pins down single rules under the jobs facts: rewind steps, pause, ad results, numbered hints,
 * chapter locks, blocked pushes and moving floors. Facts often force a state with
 * stateManager.SetState or place objects in a setup action, then check exact values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static play;

// The rules and branches that the jobs rest on.
public class rules
{
	[Fact]
	public void rewindStepGrowsFromTheFloorAndStopsAtOneThenZero()
	{
		level();
		host.Press("d");
		until(() => stateManager.GetTime() == 10);
		// Reversing at time 10 gives 8, 5, 1, 0 over four frames, drops of 2, 3 and 4 clamped at
		// 0; settling then leaves time at -1.
		stateManager.SetState(stateManager.timeReverse);
		var times = new List<int>();
		for (int i = 0; i < 5; i++)
		{
			host.Frames(1);
			times.Add(stateManager.GetTime());
		}
		Assert.Equal(new[] { 8, 5, 1, 0 }, times.GetRange(0, 4));
		host.Settle();
		Assert.Equal(-1, stateManager.GetTime());
	}

	[Fact]
	public void pauseBlocksMovesAndRewindOrResetAtTimeZeroOnlyResume()
	{
		level();
		host.Command("click pause");
		// While paused, d leaves state 9, time -1 and the player at spawn; at time -1 rewind and
		// reset only keep state 1.
		Assert.Contains("state 9 time -1 player (0.00, 0.40, 0.00)", keys("d"));
		host.Command("click pause");
		Assert.Contains("state 1 time -1", host.Command("click rewind"));
		Assert.Contains("state 1 time -1", host.Command("click reset"));
		Assert.Contains("state 3", keys("d"));
	}

	[Fact]
	public void aSkippedAdUnlocksNothingAndShowsNoNoticeThenAFinishedOneShowsOneHint()
	{
		level();
		// A skipped ad unlocks nothing and shows no notice; a finished one then gives exactly one
		// hint cube, gone again by state 1.
		Advertisement.MakeReady(ShowResult.Skipped);
		host.Command("click hintWatch");
		host.Frames(30);
		Assert.Equal(0, PlayerPrefs.GetInt("hint11"));
		Assert.Equal(-300, at("noHint").y);
		Assert.NotEqual("VIEW HINT", find("hintWatch").GetComponentInChildren<Text>().text);
		Assert.False(find("hintQube"));
		Advertisement.MakeReady(ShowResult.Finished);
		get<Button>("hintWatch").onClick.Invoke();
		host.Frames(10);
		Assert.Single(Object.FindObjectsOfType<hintQubeMovement>());
		until(() => !find("hintQube") && stateManager.CompareState(1));
	}

	[Fact]
	public void aNumberedHintPlaysOnlyItsEntryAndShowsTheHiddenAfterTheRewind()
	{
		level();
		var h = get<hints>("hintManager");
		// hints2 borrows the level's hint objects and hide list; ShowHint(2) plays only entry 2.
		var numbered = find("hintManager").AddComponent<hints2>();
		numbered.hintQube = h.hintQube;
		numbered.hintBlock = h.hintBlock;
		numbered.hintTurret = h.hintTurret;
		var none = new Vector3[0];
		numbered.hintInfo = new[]
		{
			new hints2.HintInfo { hintNumber = 1, steps = new[] { "RW1" }, initialPosition = new[] { Vector3.zero }, blockPositions = new[] { new Vector3(1, 0, 0) }, turretPositions = none, turretRotations = none, hideObjects = new GameObject[0] },
			new hints2.HintInfo { hintNumber = 2, steps = new[] { "FW1,BW1" }, initialPosition = new[] { new Vector3(1, 0, 1) }, blockPositions = new[] { new Vector3(1, 0, 2) }, turretPositions = none, turretRotations = none, hideObjects = h.hintInfo.hideObjects }
		};
		numbered.ShowHint(2);
		until(() => find("hintQube"));
		var cube = find("hintQube").transform.Find("body");
		// The cube starts at entry 2's position lifted to y 0.4 and reaches z 2; the hint block
		// ends at (1, 0, 3).
		near(new Vector3(1, 0.4f, 1), cube.position);
		until(() => (cube.position - new Vector3(1, 0.4f, 2)).magnitude < 0.01f);
		Assert.False(find("player").GetComponentInChildren<SkinnedMeshRenderer>().enabled);
		until(() => find("hintBlock") && (at("hintBlock") - new Vector3(1, 0, 3)).magnitude < 0.01f);
		until(() => stateManager.CompareState(5));
		until(() => stateManager.CompareState(1));
		Assert.True(find("player").GetComponentInChildren<SkinnedMeshRenderer>().enabled);
	}

	[Fact]
	public void introKeepsTenAndChaptersLockAboveTheHighestLevel()
	{
		PlayerPrefs.UseFile(null);
		PlayerPrefs.SetInt("previousLevel", 10);
		// previousLevel 10 keeps 10, where 20 gave 19 in the jobs facts.
		Assert.Contains("loaded intro, 10name, 10", host.Start());

		// With highest 25, chapter 2's stage5 is open and loads 25 while stage6 and chapter 3's
		// stage1 are locked.
		level("11", highest: 25);
		Assert.Equal("9", find("stage9").GetComponentInChildren<Text>().text);
		host.Command("click chapter2");
		Assert.Equal("5", find("stage5").GetComponentInChildren<Text>().text);
		Assert.False(get<Button>("stage6").interactable);
		host.Command("click chapter3");
		Assert.Equal(".", find("stage1").GetComponentInChildren<Text>().text);
		host.Command("click chapter2");
		Assert.EndsWith("loaded 25name, 25", host.Command("click stage5"));
	}

	[Fact]
	public void aBlockAgainstAHigherStepStaysAndThePusherShakes()
	{
		// A block against a higher step is not pushed: the head shakes, and block and player keep
		// their places.
		level("11", () => find("block").transform.position = new Vector3(1, 0, 1));
		keys("d d w");
		var head = find("head").transform;
		host.Press("a");
		host.Frames(2);
		Assert.NotEqual(Quaternion.Euler(90, 180, 0), head.rotation);
		host.Settle();
		near(new Vector3(1, 0, 1), at("block"));
		near(new Vector3(2, 0.4f, 1), player.transform.position);
	}

	[Fact]
	public void aPlayerOnAMovingFloorRidesIt()
	{
		level("11", () =>
		{
			// The player starts on floorMoveable at (3, 0.4, 3); forced forward time carries it to
			// (2, 0.4, 3) within 60 frames.
			find("player").transform.position = new Vector3(3, 0.4f, 3);
			find("block").transform.position = new Vector3(2, 0, 0);
		});
		stateManager.SetState(stateManager.timeForward);
		host.Frames(60);
		near(new Vector3(2, 0.4f, 3), player.transform.position);
	}
}

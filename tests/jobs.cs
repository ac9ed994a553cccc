/*
 * Plays the game through the host, one fact per player-visible job, and checks positions, states,
 * UI texts, materials and saved PlayerPrefs. Each fact starts from a play helper that clears
 * PlayerPrefs and loads a scene, level 11 unless named, then feeds key, click or touch commands
 * and advances frames with host.Frames, host.Settle or until. Facts that change the static
 * Input.touches, Application.platform or Screen.width put them back in finally blocks.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static play;

// One test a job, started the way the game starts.
public class jobs
{
	/// <summary>
	/// Player spawn in level 11, checked after failed moves, rewinds, resets and deaths.
	/// </summary>
	static readonly Vector3 start = new Vector3(0, 0.4f, 0);

	[Fact]
	public void startUpLoadsTenFirstThenTheSavedLevelsTitle()
	{
		// From intro with nothing saved the log runs intro, 10, 11's title, 11.
		Assert.EndsWith("loaded intro, 10, 11name, 11", level("intro"));
		PlayerPrefs.UseFile(null);
		// With previousLevel 20 saved, the start skips 10 and lands on 19's title, one below the
		// saved number.
		PlayerPrefs.SetInt("previousLevel", 20);
		Assert.EndsWith("loaded intro, 19name, 19", host.Start());
	}

	[Fact]
	public void cutscenePlaysItsScriptThenLoadsByHighestLevel()
	{
		// The empty setup takes the Engine.Start path and settles, so scene 30 has already handed
		// over to 31.
		level("30", () => { });
		Assert.Equal("31", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		PlayerPrefs.UseFile(null);
		Engine.Start(scenes.Build, "10");
		host.Frames(30);
		near(new Vector3(2, 0.4f, 0), at("qube"));
		// Empty prefs end the cutscene on 11's title; previousLevel 15 ends it on 15's.
		Assert.EndsWith("loaded 10, 11name, 11", host.Start("10"));
		PlayerPrefs.SetInt("previousLevel", 15);
		Assert.EndsWith("loaded 10, 15name, 15", host.Start("10"));
	}

	[Fact]
	public void titleFadesInAndLoadsItsLevel()
	{
		PlayerPrefs.UseFile(null);
		Engine.Start(scenes.Build, "12name");
		host.Frames(50);
		// At 50 frames the title alpha is at least 0.3; settling then loads 12.
		Assert.InRange(get<TextMesh>("title").color.a, 0.3f, 1f);
		host.Settle();
		Assert.Equal("12", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void levelEntrySavesRisesCameraAndFollows()
	{
		level("13");
		// Entering 13 saves it as previous and highest level; the camera rises to about y 6.
		Assert.Equal(13, PlayerPrefs.GetInt("previousLevel"));
		Assert.Equal(13, PlayerPrefs.GetInt("highestLevel"));
		Assert.True(stateManager.CompareState(1));
		Assert.InRange(at("camera").y, 5.9f, 6.1f);
		Assert.True(get<cameraMovement>("camera").enabled);
		keys("d");
		cameraMovement.SetGlance(false);
		host.Frames(60);
		Assert.InRange(at("camera").z, -3.7f, -3.4f);
	}

	[Fact]
	public void keysWalkJumpDropAndShakeAtAGap()
	{
		level();
		// Two frames into a blocked a-move the head is off (90, 180, 0), the shake; the move ends
		// in state 1 with the player still at spawn.
		host.Press("a");
		host.Frames(2);
		Assert.NotEqual(Quaternion.Euler(90, 180, 0), find("head").transform.rotation);
		Assert.Contains("state 1 time -1", keys("a"));
		near(start, player.transform.position);
		Assert.Contains("state 3", keys("d"));
		near(new Vector3(1, 0.4f, 0), player.transform.position);
		// a then w climbs onto the step at y 0.9; the next w drops back to 0.4.
		keys("a w");
		near(new Vector3(0, 0.9f, 1), player.transform.position);
		keys("w");
		near(new Vector3(0, 0.4f, 2), player.transform.position);
		Assert.Equal(Quaternion.identity, player.transform.rotation);
		bool glance = cameraMovement.GetGlance();
		// Holding z with a for two frames flips glance.
		Input.SetKey("z", true);
		Input.SetKey("a", true);
		host.Frames(2);
		Input.SetKey("z", false);
		Input.SetKey("a", false);
		host.Settle();
		Assert.NotEqual(glance, cameraMovement.GetGlance());
	}

	[Fact]
	public void touchSwipesMoveAndPinchTogglesGlance()
	{
		// On Android a 110 px swipe right, 960 to 1070, moves one unit along x.
		Application.platform = RuntimePlatform.Android;
		try
		{
			level();
			touch(new Vector2(960, 540), TouchPhase.Began);
			touch(new Vector2(1070, 540), TouchPhase.Moved);
			touch(new Vector2(1070, 540), TouchPhase.Ended);
			Input.touches = new Touch[0];
			host.Settle();
			near(new Vector3(1, 0.4f, 0), player.transform.position);
			// Spreading two fingers from 120 to 320 px leaves glance false; pinching back to 120
			// sets it true within two frames.
			Input.touches = new[] { new Touch { position = new Vector2(900, 540) }, new Touch { position = new Vector2(1020, 540) } };
			host.Frames(1);
			Input.touches = new[] { new Touch { position = new Vector2(800, 540) }, new Touch { position = new Vector2(1120, 540) } };
			host.Frames(1);
			Assert.False(cameraMovement.GetGlance());
			host.Frames(1);
			Input.touches = new[] { new Touch { position = new Vector2(900, 540) }, new Touch { position = new Vector2(1020, 540) } };
			host.Frames(2);
			Assert.True(cameraMovement.GetGlance());
			// A 5 px drag moves nothing.
			touch(new Vector2(900, 540), TouchPhase.Moved);
			touch(new Vector2(905, 540), TouchPhase.Moved);
			Input.touches = new Touch[0];
			host.Settle();
			near(new Vector3(1, 0.4f, 0), player.transform.position);
		}
		finally
		{
			Input.touches = new Touch[0];
			Application.platform = RuntimePlatform.LinuxPlayer;
		}
	}

	/// <summary>
	/// One touch in the given phase, then one frame.
	/// </summary>
	static void touch(Vector2 at, TouchPhase phase)
	{
		Input.touches = new[] { new Touch { position = at, phase = phase } };
		host.Frames(1);
	}

	[Fact]
	public void blocksSlideStopFallLandBurstAndCrush()
	{
		level();
		keys("w w d");
		// After w w d the block sits at (2, 0, 2); another d leaves it there and the player behind
		// it.
		near(new Vector3(2, 0, 2), at("block"));
		keys("d");
		near(new Vector3(2, 0, 2), at("block"));
		near(new Vector3(1, 0.4f, 2), player.transform.position);

		level("11", () => find("block").transform.position = new Vector3(2, 0, 0));
		keys("d d");
		// Pushed off the edge from (2, 0, 0), the block rests at y -0.5 as kinematic.
		near(new Vector3(3, -0.5f, 0), at("block"));
		Assert.True(get<Rigidbody>("block").isKinematic);

		level("11", () => { find("block").transform.position = new Vector3(1, 0, 0); find("tesseract").transform.position = new Vector3(2, 0, 0); });
		keys("d");
		// A tesseract behind the block kills it and 8 miniBlock bodies appear.
		Assert.True(get<blockPushing>("block").isDead());
		Assert.Equal(8, Object.FindObjectsOfType<Rigidbody>().Count(r => r.name == "miniBlock"));

		level("11", () => find("block").transform.position = new Vector3(1, 2, 0));
		keys("d");
		var rb = get<Rigidbody>("block");
		rb.isKinematic = false;
		rb.useGravity = true;
		// Falling from y 2 after the player steps to x 1, the block dies and the player's collider
		// turns off.
		until(() => get<blockPushing>("block").isDead());
		Assert.False(player.GetComponent<Collider>().enabled);

		level();
		get<blockPushing>("block").Burst();
		keys("d");
		host.Command("click rewind");
		keys("d");
		// Burst, move, rewind and move again must log no engine errors.
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void switchLatchesButtonCountsDownAndFloorGoesAndReturns()
	{
		level();
		var current = find("button").transform.Find("current").GetComponent<MeshRenderer>();
		var off = current.material;
		// On the button floorMoveable goes from (3, 0, 3) to (2, 0, 3) with switchOn shown;
		// stepping off undoes both.
		keys("d d");
		near(new Vector3(2, 0, 3), at("floorMoveable"));
		Assert.Same(get<currentInteraction>("button").switchOn, current.material);
		keys("a");
		near(new Vector3(3, 0, 3), at("floorMoveable"));
		Assert.Same(off, current.material);

		level();
		keys("w w d");
		// The switch shows switchOnButton, activates the exit and moves the floor.
		Assert.Same(get<switchInteraction>("switch").switchOnButton, find("switch").transform.Find("mesh").GetComponent<MeshRenderer>().material);
		Assert.True(get<interaction>("exit").GetActiveState());
		near(new Vector3(2, 0, 3), at("floorMoveable"));
		find("switch").AddComponent<currentInteraction>();
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void turretBeamStopsAtTheBlockAndBurstsAPlayerInLine()
	{
		level();
		keys("d d w");
		// The beam's far point is 1.7 along z, to two decimals, after d d w.
		Assert.Equal(1.7f, find("turret").GetComponentInChildren<LineRenderer>().positions[1].z, 2);
		host.Press("w");
		until(() => !player.GetComponent<Collider>().enabled);
		host.Frames(5);
		// Walking into the beam leaves 8 miniPlayerPresent pieces, at least one moving; after
		// state 5 everything settles back to state 1 at spawn.
		var pieces = Object.FindObjectsOfType<Rigidbody>().Where(r => r.name == "miniPlayerPresent").ToList();
		Assert.Equal(8, pieces.Count);
		Assert.Contains(pieces, p => p.velocity.magnitude > 0);
		until(() => stateManager.CompareState(5));
		host.Settle();
		Assert.True(stateManager.CompareState(1));
		near(start, player.transform.position);
		Assert.True(player.GetComponent<Collider>().enabled);
		Assert.DoesNotContain(Object.FindObjectsOfType<Rigidbody>(), r => r.name == "miniPlayerPresent");
	}

	[Fact]
	public void rewindRunsTimeBackAndPutsEverythingBack()
	{
		level();
		keys("d d w w d");
		var ripple = get<RippleEffect>("camera");
		get<Button>("rewind").onClick.Invoke();
		var times = new System.Collections.Generic.List<int>();
		float highest = 0;
		// Samples the time each frame until state 1, capped at 300 frames.
		while (!stateManager.CompareState(1) && times.Count < 300)
		{
			host.Frames(1);
			times.Add(stateManager.GetTime());
			highest = Mathf.Max(highest, ripple.frequency);
		}
		var steps = times.Where(t => t >= 0).Distinct().ToList();
		Assert.Equal(0, steps.Last());
		// Times fall to 0 in growing steps, the first drop smaller than the second; this needs
		// three distinct times.
		Assert.True(steps[0] - steps[1] < steps[1] - steps[2]);
		Assert.True(highest > 0.5f);
		near(start, player.transform.position);
		near(new Vector3(1, 0, 2), at("block"));
		near(new Vector3(3, 0, 3), at("floorMoveable"));
		host.Frames(30);
		// The ripple peaked above 0.5 and is off, frequency 0, 30 frames later.
		Assert.Equal(0, ripple.frequency);
		Assert.False(ripple.enabled);
		Assert.Contains("state 3", keys("d"));
	}

	[Fact]
	public void resetRestoresTesseractSwitchAndOnePlayer()
	{
		level();
		var mesh = find("switch").transform.Find("mesh").GetComponent<MeshRenderer>();
		var off = mesh.material;
		keys("w w d w a");
		Assert.False(get<Collider>("tesseract").enabled);
		// reset undoes the tesseract touch: collider and halo back, switch off, one player at
		// spawn, state 1.
		host.Command("click reset");
		Assert.True(get<Collider>("tesseract").enabled);
		Assert.True(find("tesseract").transform.Find("halo").gameObject.activeSelf);
		Assert.Same(off, mesh.material);
		Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
		near(start, player.transform.position);
		near(new Vector3(1, 0, 2), at("block"));
		Assert.True(stateManager.CompareState(1));
	}

	[Fact]
	public void pauseResumesEscapePausesAndQuitsBlurFades()
	{
		level();
		keys("d");
		var blur = get<Blur>("camera");
		host.Command("click pause");
		// Pause gives state 9 and 5 blur iterations in five frames; unpausing returns state 3, the
		// state before, and clears the blur in six.
		Assert.True(stateManager.CompareState(9));
		host.Frames(5);
		Assert.Equal(5, blur.iterations);
		host.Command("click pause");
		Assert.True(stateManager.CompareState(3));
		host.Frames(6);
		Assert.Equal(0, blur.iterations);
		Assert.False(blur.enabled);
		keys("escape");
		Assert.True(stateManager.CompareState(9));
		// A second escape while paused quits.
		Assert.EndsWith("quit", keys("escape"));
	}

	[Fact]
	public void pastSelfReplaysItsPathAndPushWhileTheCopyPlays()
	{
		level();
		keys("w w d w a");
		var players = GameObject.FindGameObjectsWithTag("Player").Select(p => p.GetComponent<movePlayer>()).ToList();
		Assert.Equal(2, players.Count);
		// Touching the tesseract leaves two players, the past copy back at spawn.
		var past = players.Single(p => !p.IsCurrentPlayer());
		near(start, past.transform.position);
		near(new Vector3(0, 0.4f, 3), player.transform.position);
		near(new Vector3(1, 0, 2), at("block"));
		keys("d");
		near(new Vector3(1, 0.4f, 3), player.transform.position);
		// By time 200 the copy's replay has pushed the block to (2, 0, 2).
		until(() => stateManager.GetTime() > 200);
		near(new Vector3(2, 0, 2), at("block"));
		Assert.False(past.GetComponent<Collider>().enabled);
		host.Command("click reset");
		Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
		// reset keeps the former copy as the only player.
		Assert.Same(past, player);
		near(start, player.transform.position);
	}

	[Fact]
	public void exitLoadsTheNextTitleOrFortyDirectly()
	{
		level();
		var floorUp = find("floorUp");
		Assert.EndsWith("loaded 12name, 12", keys("w w d w d w"));
		Assert.True(floorUp.GetComponent<MeshRenderer>().enabled);
		level("39");
		// From 39 the exit loads 40 with no title scene between.
		Assert.EndsWith("loaded 40, 39", keys("w w d w d w"));
	}

	[Fact]
	public void stageSelectLocksStagesAndLoadsOpenOnes()
	{
		level();
		// On empty prefs the locked stages show . and stage1 shows 1.
		Assert.Equal(".", find("stage2").GetComponentInChildren<Text>().text);
		Assert.Equal("1", find("stage1").GetComponentInChildren<Text>().text);
		Assert.Equal(".", find("credits").GetComponentInChildren<Text>().text);
		Assert.Contains("scene 11 state 1", host.Command("click stage2"));
		Assert.EndsWith("loaded 11name, 11", host.Command("click stage1"));
	}

	[Fact]
	public void hintSlidesANoticeThenReplaysAfterAFinishedAd()
	{
		level();
		host.Command("click hintWatch");
		// With no ad ready the noHint notice shows at y 0 and leaves to -300 within 120 frames.
		Assert.Equal(0, at("noHint").y);
		host.Frames(120);
		Assert.Equal(-300, at("noHint").y);
		level();
		Advertisement.MakeReady(ShowResult.Finished);
		host.Command("click hintWatch");
		// A finished ad saves hint11 = 1 and plays the hint with the player's mesh hidden but its
		// collider on.
		Assert.Equal(1, PlayerPrefs.GetInt("hint11"));
		Assert.Equal("VIEW HINT", find("hintWatch").GetComponentInChildren<Text>().text);
		Assert.True(player.GetComponent<Collider>().enabled);
		Assert.False(find("player").GetComponentInChildren<SkinnedMeshRenderer>().enabled);
		until(() => find("hintBlock") && (at("hintBlock") - new Vector3(2, 0, 2)).magnitude < 0.01f);
		until(() => stateManager.CompareState(5));
		until(() => stateManager.CompareState(1));
		Assert.True(find("player").GetComponentInChildren<SkinnedMeshRenderer>().enabled);
		Assert.Null(find("hintQube"));
		near(new Vector3(3, 0, 3), at("floorMoveable"));
	}

	[Fact]
	public void musicFadesInStopsAfterItsTimeAndResumesWhereItStopped()
	{
		level();
		var tracks = find("music").GetComponentsInChildren<AudioSource>();
		Assert.True(tracks[0].isPlaying);
		Assert.Equal(0.5f, tracks[0].volume);
		float before = tracks[0].time;
		musicManager.StopMusic();
		host.Frames(60);
		Assert.False(tracks[0].isPlaying);
		musicManager.changeMusic(0, 0, 0);
		Assert.True(tracks[0].isPlaying);
		// Resumed at the same time, to one decimal.
		Assert.Equal(before, tracks[0].time, 1);
		musicManager.changeMusic(1, 0, 2);
		host.Frames(170);
		// Track 1 started this way has stopped again by 170 frames.
		Assert.False(tracks[1].isPlaying);
		host.Command("click volume");
		Assert.Equal(0.5f, tracks[1].volume);
		int shots = player.GetComponent<AudioSource>().oneShots;
		keys("d");
		// One move plays exactly one one-shot.
		Assert.Equal(shots + 1, player.GetComponent<AudioSource>().oneShots);
	}

	[Fact]
	public void panelsSlideNarrowScreensShiftAndTextsShowTimeAndFps()
	{
		// The narrow width holds only while the level loads.
		Screen.width = 1440;
		try { level(); }
		finally { Screen.width = 1920; }
		near(Vector3.zero, at("panel"));
		// At 1440 px, aspect shifts 200 along x and the text size is 62.
		Assert.Equal(200, find("aspect").transform.localPosition.x, 1);
		Assert.Equal(62, get<Text>("text").fontSize);
		keys("d d");
		host.Frames(1);
		// Shows the integer time divided by 30.
		Assert.Equal((stateManager.GetTime() / 30).ToString(), get<Text>("time").text);
		Assert.Equal("FPS: 30", get<Text>("fps").text);
	}

	[Fact]
	public void screenRecordWritesNumberedPngs()
	{
		level();
		string folder = Path.Combine(Path.GetTempPath(), "shots" + System.Guid.NewGuid());
		var recorder = new GameObject("recorder", typeof(screenRecord)).GetComponent<screenRecord>();
		recorder.folder = folder;
		recorder.record = true;
		// Three recorded frames write 0000 to 0002; takePic may add a file, so only three names
		// are compared.
		host.Frames(3);
		recorder.record = false;
		recorder.takePic = true;
		host.Frames(1);
		Assert.Equal(new[] { "0000 shot.png", "0001 shot.png", "0002 shot.png" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f).Take(3));
		// 137 is the first PNG signature byte.
		Assert.Equal(137, File.ReadAllBytes(Path.Combine(folder, "0001 shot.png"))[0]);
		Directory.Delete(folder, true);
	}

	[Fact]
	public void helpersTrailTurnMoveSwitchHideAndKeep()
	{
		level();
		var head = find("head").transform;
		keys("d");
		Assert.InRange((head.position - player.transform.position).magnitude, 0.3f, 0.6f);
		Assert.False(find("floorStationary0").transform.Find("right").gameObject.activeSelf);
		Assert.True(find("floorStationary0").transform.Find("left").gameObject.activeSelf);
		// 16 frames let rotateHeadUp reach (0, 90, 0), panCamera pass z 0.2 and controlAnimator
		// re-enable the animator.
		var turn = new GameObject("turn", typeof(rotateHeadUp)).GetComponent<rotateHeadUp>();
		turn.startRotation = true;
		turn.finalRotation = new Vector3(0, 90, 0);
		var pan = new GameObject("pan", typeof(panCamera));
		var anim = new GameObject("anim", typeof(Animator), typeof(controlAnimator));
		anim.GetComponent<Animator>().enabled = false;
		anim.GetComponent<controlAnimator>().set = true;
		host.Frames(16);
		Assert.Equal(Quaternion.Euler(0, 90, 0), turn.transform.rotation);
		Assert.True(pan.transform.position.z > 0.2f);
		Assert.True(anim.GetComponent<Animator>().enabled);
		var turret = find("turret");
		Assert.True(Vector3.Dot(turret.transform.Find("head").forward, turret.transform.forward) > 0.9f);
		var music = find("music");
		keys("w w d w d w");
		// Music survives the exit's scene loads as the same object.
		Assert.Same(music, find("music"));
	}
}

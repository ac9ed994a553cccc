// The host's part of the scenes: builds each scene by name as the engine's scene files would, with blank art.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class scenes
{
	public const int hintLayer = 8;

	public static void Build(string name)
	{
		if (!GameObject.Find("music"))
			music();
		int number;
		int.TryParse(name.Replace("name", ""), out number);
		if (name == "intro")
		{
			var fade = obj("fade", null, Vector3.zero, typeof(MeshRenderer));
			fade.GetComponent<MeshRenderer>().material = new Material(null);
			obj("intro", null, Vector3.zero, typeof(gameIntro)).GetComponent<gameIntro>().fadeObject = fade;
		}
		else if (name.EndsWith("name"))
		{
			obj("title", null, Vector3.zero, typeof(TextMesh), typeof(nameCameraControl)).GetComponent<TextMesh>().text = name;
		}
		else if (name == "40")
			obj("complete", null, Vector3.zero, typeof(gameComplete));
		else if (number % 10 == 0)
			cutscene(number);
		else
			level();
	}

	static void music()
	{
		var m = obj("music", null, Vector3.zero, typeof(soundManager), typeof(musicManager), typeof(doNotDestroy));
		m.GetComponent<soundManager>().sounds = sounds(2, 60);
	}

	static void cutscene(int number)
	{
		obj("stateManager", null, Vector3.zero, typeof(stateManager), typeof(settings));
		var qube = obj("qube", null, new Vector3(0, 0.4f, 0), typeof(Animator), typeof(qubeMovement), typeof(cutsceneTimeline));
		var q = qube.GetComponent<qubeMovement>();
		q.steps = "RW2,FJ1,FD1,LS1";
		q.sceneToLoad = (number + 1) + "name";
		q.anim = qube.GetComponent<Animator>();
	}

	// One small layout for every level; see the README's map.
	static void level()
	{
		obj("stateManager", null, Vector3.zero, typeof(stateManager), typeof(settings)).GetComponent<settings>().musicNumber = 1;
		var cam = obj("camera", null, new Vector3(1.5f, 6, -4), typeof(Camera), typeof(inputManager), typeof(cameraMovement), typeof(moveCameraUp), typeof(Blur), typeof(RippleEffect), typeof(effectControl));
		cam.tag = "MainCamera";
		cam.transform.rotation = Quaternion.Euler(50, 0, 0);
		cam.GetComponent<cameraMovement>().enabled = false;
		cam.GetComponent<cameraMovement>().startPosition = new Vector3(0, 5, -3.5f);
		cam.GetComponent<moveCameraUp>().waitTime = 20;
		var blur = cam.GetComponent<Blur>();
		blur.iterations = 0;
		blur.enabled = false;
		var ripple = cam.GetComponent<RippleEffect>();
		ripple.frequency = 0;
		ripple.enabled = false;
		ripple.fishEyeShader = new Shader { name = "ripple" };

		var miniBlock = piece("miniBlock");
		int i = 0;
		foreach (var at in new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, -0.5f, 0), new Vector3(0, 0.5f, 1), new Vector3(1, 0, 1), new Vector3(2, 0, 1), new Vector3(0, 0, 2), new Vector3(1, 0, 2), new Vector3(2, 0, 2), new Vector3(3, 0, 2), new Vector3(0, 0, 3), new Vector3(1, 0, 3) })
			tile("floorStationary" + i++, at, true);

		var rig = obj("player", null, new Vector3(0, 0.4f, 0));
		var body = obj("body", rig.transform, Vector3.zero, typeof(BoxCollider), typeof(Rigidbody), typeof(timeDependentTransform), typeof(soundManager), typeof(deathAnimation), typeof(movePlayer));
		body.tag = "Player";
		box(body, new Vector3(0.8f, 0.8f, 0.8f), Vector3.zero, false);
		kinematic(body);
		body.GetComponent<soundManager>().sounds = sounds(1, 1);
		body.GetComponent<deathAnimation>().miniPlayerGhost = piece("miniPlayerGhost").GetComponent<Rigidbody>();
		body.GetComponent<deathAnimation>().miniPlayerPresent = piece("miniPlayerPresent").GetComponent<Rigidbody>();
		obj("mesh", body.transform, Vector3.zero, typeof(SkinnedMeshRenderer));
		obj("head", rig.transform, new Vector3(0, 0.45f, 0), typeof(MeshRenderer), typeof(headMovement)).transform.rotation = Quaternion.Euler(90, 180, 0);

		var theBlock = block("block", new Vector3(1, 0, 2), "Block", miniBlock);
		var turret = block("turret", new Vector3(3, 0, 2), "Block", miniBlock, typeof(turretControl));
		turret.transform.rotation = Quaternion.Euler(0, -90, 0);

		var button = pad("button", new Vector3(2, 0, 0), typeof(buttonInteraction), "switchOnMesh");
		var lever = pad("switch", new Vector3(2, 0, 2), typeof(switchInteraction), "mesh");
		lever.GetComponent<switchInteraction>().switchOnButton = new Material(null);
		lever.GetComponent<switchInteraction>().switchOnCurrent = new Material(null);

		var moving = tile("floorMoveable", new Vector3(3, 0, 3), false, typeof(interaction), typeof(soundManager), typeof(timeDependentTransform), typeof(floorMoveableInteraction));
		moving.GetComponent<interaction>().interactionBodies = new[] { button.GetComponent<interaction>(), lever.GetComponent<interaction>() };
		moving.GetComponent<soundManager>().sounds = sounds(1, 1);
		moving.GetComponent<floorMoveableInteraction>().finalPosition = new Vector3(2, 0, 3);

		var exit = tile("exit", new Vector3(2, 0, 4), false, typeof(interaction), typeof(exitSlabInteraction));
		exit.GetComponent<interaction>().interactionBodies = new[] { lever.GetComponent<interaction>() };
		exit.GetComponent<exitSlabInteraction>().waitTime = 15;

		var tesseract = obj("tesseract", null, new Vector3(0, 0, 3), typeof(BoxCollider), typeof(tesseractInteraction));
		tesseract.tag = "Tesseract";
		tesseract.layer = 2;
		box(tesseract, new Vector3(0.6f, 0.6f, 0.6f), new Vector3(0, 0.4f, 0), true);
		obj("mesh", tesseract.transform, new Vector3(0, 0.4f, 0), typeof(MeshRenderer));
		obj("halo", tesseract.transform, new Vector3(0, 0.4f, 0), typeof(Halo));

		obj("floorUp", null, new Vector3(1.5f, -2, 1.5f), typeof(MeshRenderer), typeof(moveFloorUp));

		ui(new[] { rig, theBlock, turret, tesseract });
	}

	static void ui(GameObject[] hide)
	{
		var canvas = obj("canvas", null, Vector3.zero, typeof(RectTransform));
		var pause = button("pause", canvas, typeof(pauseTime));
		pause.GetComponent<pauseTime>().pauseButton = pause.GetComponent<Button>();
		listen(pause, pause.GetComponent<pauseTime>().PlayOrPause);
		var rewind = button("rewind", canvas, typeof(soundManager), typeof(rewindTime));
		rewind.GetComponent<soundManager>().sounds = sounds(1, 1);
		listen(rewind, rewind.GetComponent<rewindTime>().StartRewind);
		var reset = button("reset", canvas, typeof(soundManager), typeof(resetTime));
		reset.GetComponent<soundManager>().sounds = sounds(1, 1);
		listen(reset, reset.GetComponent<resetTime>().Reset);

		var noHint = obj("noHint", canvas.transform, new Vector3(0, -300, 0), typeof(RectTransform), typeof(slideIn));
		var hint = obj("hint", canvas.transform, Vector3.zero, typeof(RectTransform), typeof(hintControl));
		var control = hint.GetComponent<hintControl>();
		control.noHint = noHint.GetComponent<slideIn>();
		control.restingPosition = position("noHintRest", canvas, new Vector3(0, -300, 0));
		control.finalPosition = position("noHintShown", canvas, new Vector3(0, 0, 0));
		listen(button("hintWatch", hint), control.WantHint);

		var manager = obj("hintManager", null, Vector3.zero, typeof(hintManager), typeof(hints));
		var h = manager.GetComponent<hints>();
		h.hintInfo = new hints.HintInfo
		{
			steps = new[] { "FJ1,FD1,RW1,FW1,RW1,FW1" },
			initialPosition = new[] { Vector3.zero },
			blockPositions = new[] { new Vector3(1, 0, 2) },
			turretPositions = new[] { new Vector3(3, 0, 2) },
			turretRotations = new[] { new Vector3(0, -90, 0) },
			hideObjects = hide
		};
		h.hintQube = Engine.Prefab(hintQube());
		h.hintBlock = Engine.Prefab(block("hintBlock", Vector3.zero, "HintBlock", piece("miniBlock"), typeof(destroyHintBlock)));
		h.hintTurret = Engine.Prefab(block("hintTurret", Vector3.zero, "HintBlock", piece("miniBlock"), typeof(destroyHintBlock), typeof(turretControl)));

		var select = obj("stageSelect", canvas.transform, Vector3.zero, typeof(RectTransform), typeof(AudioSource), typeof(stageSelect));
		var stages = obj("stages", select.transform, Vector3.zero, typeof(RectTransform), typeof(stagesToShow));
		for (int c = 1; c <= 3; c++)
		{
			string chapter = c.ToString();
			int n = c;
			var b = button("chapter" + c, select);
			listen(b, () => { select.GetComponent<stageSelect>().SetChapter(chapter); stages.GetComponent<stagesToShow>().ShowStages(n); });
		}
		for (int s = 1; s <= 9; s++)
		{
			string stage = s.ToString();
			listen(button("stage" + s, stages), () => select.GetComponent<stageSelect>().LoadStage(stage));
		}
		position("_onePosition", stages, new Vector3(0, 100, 0));
		position("_twoPosition", stages, new Vector3(0, 200, 0));
		position("_threePosition", stages, new Vector3(0, 300, 0));
		var credits = button("credits", select, typeof(sceneHandle));
		credits.GetComponent<sceneHandle>().levelToUnlock = 40;
		listen(credits, () => select.GetComponent<stageSelect>().LoadScene("40"));

		obj("time", canvas.transform, Vector3.zero, typeof(RectTransform), typeof(Text), typeof(updateTime));
		obj("fps", canvas.transform, Vector3.zero, typeof(RectTransform), typeof(Text), typeof(displayFPS));
		var panel = obj("panel", canvas.transform, new Vector3(-400, 0, 0), typeof(RectTransform), typeof(slideIn), typeof(animateUI));
		panel.GetComponent<animateUI>().finalPosition = position("panelShown", canvas, Vector3.zero);
		var group = obj("aspectGroup", canvas.transform, Vector3.zero, typeof(RectTransform));
		obj("aspect", group.transform, Vector3.zero, typeof(RectTransform), typeof(aspectRatioHandle));
		obj("text", group.transform, Vector3.zero, typeof(RectTransform), typeof(Text)).GetComponent<Text>().fontSize = 80;
		var volume = button("volume", canvas, typeof(slideIn));
		listen(volume, () => volume.GetComponent<slideIn>().SetVolume(0.5f));
	}

	public static GameObject obj(string name, Transform parent, Vector3 at, params Type[] types)
	{
		var g = new GameObject(name, types);
		if (parent)
			g.transform.parent = parent;
		g.transform.localPosition = at;
		return g;
	}

	// A floor tile: its pivot is the centre of its top face and its Floor collider hangs below it.
	static GameObject tile(string name, Vector3 at, bool walls, params Type[] types)
	{
		var t = obj(name, null, at, types);
		t.AddComponent<MeshRenderer>();
		var c = obj("collider", t.transform, Vector3.zero, typeof(BoxCollider));
		c.tag = "Floor";
		box(c, new Vector3(1, 0.5f, 1), new Vector3(0, -0.25f, 0), false);
		if (walls)
		{
			t.AddComponent<disableWalls>();
			foreach (var side in new[] { "front", "back", "left", "right" })
				obj(side, t.transform, Vector3.zero, typeof(MeshRenderer));
		}
		return t;
	}

	static void box(GameObject g, Vector3 size, Vector3 center, bool trigger)
	{
		var b = g.GetComponent<BoxCollider>();
		b.size = size;
		b.center = center;
		b.isTrigger = trigger;
	}

	static void kinematic(GameObject g)
	{
		var rb = g.GetComponent<Rigidbody>();
		rb.isKinematic = true;
		rb.useGravity = false;
	}

	// A pushable block, or a turret when turretControl is among the types.
	static GameObject block(string name, Vector3 at, string tag, GameObject miniBlock, params Type[] more)
	{
		var types = new Type[] { typeof(BoxCollider), typeof(Rigidbody), typeof(timeDependentTransform), typeof(soundManager), typeof(blockPushing) };
		var b = obj(name, null, at, types);
		foreach (var t in more) b.AddComponent(t);
		b.tag = tag;
		if (tag == "HintBlock") b.layer = hintLayer;
		box(b, Vector3.one, new Vector3(0, 0.5f, 0), true);
		kinematic(b);
		b.GetComponent<soundManager>().sounds = sounds(1, 1);
		b.GetComponent<blockPushing>().miniBlock = miniBlock.GetComponent<Rigidbody>();
		obj("mesh", b.transform, new Vector3(0, 0.4f, 0), typeof(MeshRenderer));
		if (b.GetComponent<turretControl>())
		{
			obj("laser", b.transform, new Vector3(0, 0.77f, 0), typeof(LineRenderer));
			obj("head", b.transform, new Vector3(0, 0.6f, 0), typeof(MeshRenderer), typeof(turretHeadMove));
		}
		return b;
	}

	// A button or switch lying on a floor tile, with its current.
	static GameObject pad(string name, Vector3 at, Type kind, string mesh)
	{
		var p = obj(name, null, at, typeof(interaction), typeof(soundManager), kind, typeof(currentInteraction));
		p.GetComponent<interaction>().directionUp = true;
		p.GetComponent<interaction>().interactionBodies = new interaction[0];
		p.GetComponent<soundManager>().sounds = sounds(1, 1);
		p.GetComponent<currentInteraction>().switchOn = new Material(null);
		obj(mesh, p.transform, Vector3.zero, typeof(MeshRenderer)).GetComponent<MeshRenderer>().material = new Material(null);
		obj("current", p.transform, Vector3.zero, typeof(MeshRenderer)).GetComponent<MeshRenderer>().material = new Material(null);
		return p;
	}

	static GameObject piece(string name)
	{
		var p = obj(name, null, Vector3.zero, typeof(Rigidbody), typeof(MeshRenderer), typeof(timeDependentParticle));
		p.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
		return Engine.Prefab(p);
	}

	static GameObject hintQube()
	{
		var root = obj("hintQube", null, Vector3.zero);
		var body = obj("body", root.transform, Vector3.zero, typeof(BoxCollider), typeof(Rigidbody), typeof(Animator), typeof(MeshRenderer), typeof(hintQubeMovement));
		body.tag = "HintBlock";
		body.layer = hintLayer;
		box(body, new Vector3(0.8f, 0.8f, 0.8f), Vector3.zero, false);
		kinematic(body);
		body.GetComponent<hintQubeMovement>().anim = body.GetComponent<Animator>();
		obj("mesh", body.transform, Vector3.zero, typeof(SkinnedMeshRenderer));
		obj("particles", body.transform, Vector3.zero, typeof(ParticleSystem));
		return root;
	}

	static GameObject button(string name, GameObject parent, params Type[] more)
	{
		var b = obj(name, parent.transform, Vector3.zero, typeof(RectTransform), typeof(Button));
		foreach (var t in more) b.AddComponent(t);
		obj("label", b.transform, Vector3.zero, typeof(RectTransform), typeof(Text)).GetComponent<Text>().text = name;
		return b;
	}

	static void listen(GameObject button, UnityEngine.Events.UnityAction action) => button.GetComponent<Button>().onClick.AddListener(action);

	static RectTransform position(string name, GameObject parent, Vector3 at) => obj(name, parent.transform, at, typeof(RectTransform)).GetComponent<RectTransform>();

	static soundManager.Sound[] sounds(int count, float seconds)
	{
		var s = new soundManager.Sound[count];
		for (int i = 0; i < count; i++)
			s[i] = new soundManager.Sound { audio = new AudioClip { name = "sound" + i, length = seconds }, volume = 0.5f, maxDistance = 10 };
		return s;
	}
}

// Stands in for a cutscene's animation clip: it sets makeNextStep at once and loadScene once the script has played.
public class cutsceneTimeline : MonoBehaviour
{
	public int frames = 90;

	void Start()
	{
		GetComponent<qubeMovement>().makeNextStep = true;
	}

	void Update()
	{
		if (--frames == 0)
			GetComponent<qubeMovement>().loadScene = true;
	}
}

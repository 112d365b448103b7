// The host's part: builds the scene in code, as Unity's scene would be (level 0), and runs frames
// from typed commands, one a line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using EVP;
using UnityStandardAssets._2D;

public static class Game
{
	/// <summary>
	/// Reads commands until one is "quit", input ends, or a clicked handler sets Application.quit.
	/// The flag is checked before each read, so a quitting command ends the loop before more input
	/// is taken.
	/// </summary>
	public static void Main ()
	{
		Load ();
		string line;
		while (!Application.quit && (line = Console.ReadLine ()) != null && line != "quit")
			Command (line);
	}

	public static void Load ()
	{
		// Build is the only level. LoadLevel empties the engine's object list, runs Build, then
		// starts every enabled behaviour. So Build must wire every field before any Start runs.
		// LoadLevel itself leaves PlayerPrefs and Time as they were.
		Application.levels = new List<Action> { Build };
		Application.LoadLevel (0);
	}

	public static void Command (string line)
	{
		// Empty entries are dropped, so extra spaces are harmless. An empty line leaves w empty,
		// and w[0] throws IndexOutOfRangeException, which the filter turns into "cannot do".
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (w[0]) {
			case "show":
				Show ();
				break;
			case "frames":
				// Each frame is 1/60 s before timeScale. At scale 1, "frames 60" moves Time.time
				// on by one second; at scale 0 it does not move.
				for (int n = int.Parse (w[1]); n > 0; n--)
					Engine.Frame (1f / 60);
				break;
			case "key":
				// The key counts as down for this one frame only, because Frame replaces the key
				// set and clears it at the end.
				Engine.Frame (1f / 60, Enum.Parse<KeyCode> (w[1]));
				break;
			case "click":
				// The argument is "Type.Method", e.g. "PanelFlow.startGame": the first such
				// component on an active object is found and its public method is called with no
				// arguments. An unknown type, no such object or no such method each end in
				// NullReferenceException. A missing dot makes m[1] throw IndexOutOfRangeException.
				// Both are reported below. An exception thrown inside the method itself arrives as
				// TargetInvocationException, which is not caught.
				string[] m = w[1].Split ('.');
				Component target = (Component) UnityEngine.Object.FindObjectOfType (Type.GetType (m[0]));
				target.GetType ().GetMethod (m[1]).Invoke (target, null);
				break;
			case "move":
				// y is always 1; x and z come from the two numbers.
				Player ().position = new Vector3 (float.Parse (w[1]), 1, float.Parse (w[2]));
				break;
			default:
				Console.WriteLine ("unknown command: " + line);
				break;
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is NullReferenceException) {
			// Only parse, index, argument and null errors are reported here; any other exception
			// leaves Command.
			Console.WriteLine ("cannot do: " + line);
		}
	}

	/// <summary>
	/// Like the engine's FindObjectOfType, skips inactive objects and gives null when none matches.
	/// </summary>
	public static T Find<T> () where T : Component
	{
		return (T) UnityEngine.Object.FindObjectOfType (typeof (T));
	}

	public static Transform Player ()
	{
		// Takes the first active object tagged Player. With none, indexing throws, which Command
		// reports as "cannot do".
		return GameObject.FindGameObjectsWithTag ("Player")[0].transform;
	}

	static string Names (params GameObject[] objects)
	{
		// Keeps the given order and lists only active objects, so the "shown:" line names just
		// what is visible.
		return string.Join (" ", objects.Where (o => o.activeSelf).Select (o => o.name));
	}

	static void Show ()
	{
		// If any of these finds nothing, the first use of the result throws
		// NullReferenceException, which Command reports.
		PanelFlow flow = Find<PanelFlow> ();
		RestartGame restart = Find<RestartGame> ();
		Transform camera = Find<LookAt> ().transform;
		// Lists only trees whose MeshRenderer is enabled. The count printed below is
		// CreateTrees.noOfTrees, kept apart from this list.
		GameObject[] trees = GameObject.FindGameObjectsWithTag ("Tree").Where (t => t.GetComponent<MeshRenderer> ().enabled).ToArray ();
		Console.WriteLine ("shown: " + Names (flow.gameStartPanel, flow.gamePlayPanel, flow.gamePausePanel, flow.gameQuitPanel, flow.gameWastedPanel,
			flow.gameBustedPanel, flow.gameWrackedPanel, flow.panel, flow.button, flow.musicBtn, flow.musicMuteBtn, flow.soundBtn, flow.soundMuteBtn));
		Console.WriteLine ($"score {flow.score.text}, time {flow.time.text}, best coins {flow.highestCoins.text}, best time {flow.highestTime.text}");
		Console.WriteLine ($"music {flow.source.state}{(flow.source.mute ? " muted" : "")}, sound {(AudioListener.pause ? "paused" : "on")}");
		Console.WriteLine ($"player {Player ().position}, camera {camera.position} turned {camera.eulerAngles}");
		Console.WriteLine ("coins " + string.Join (" ", GameObject.FindGameObjectsWithTag ("Money").Select (c => c.transform.position)));
		Console.WriteLine ($"trees (count {Find<CreateTrees> ().noOfTrees}) " + string.Join (" ", trees.Select (t => t.transform.position)));
		Console.WriteLine ($"ads {AdsManager.Instance.shown}, time scale {Time.timeScale}, RestartGame panel {Names (restart.gameStartPanel, restart.playPanel, restart.pausePanel)}");
	}

	static GameObject Prefab (string name, string tag = "Untagged")
	{
		// Templates start inactive, so tag lookups, Find and Start all pass them over; only their
		// active copies take part.
		GameObject prefab = new GameObject (name) { tag = tag };
		prefab.SetActive (false);
		return prefab;
	}

	static void Trigger (Collider collider, float radius)
	{
		// A trigger pairs only with a non-trigger collider and touches it when the centres are
		// nearer than the sum of the radii. With the player's radius of 2, a coin (1) touches
		// within 3, a tree (2) within 4, and the water (50) within 52.
		collider.isTrigger = true;
		collider.radius = radius;
	}

	static void Build ()
	{
		PanelFlow flow = new GameObject ("GameManager").AddComponent<PanelFlow> ();
		flow.gameObject.AddComponent<AudioSource> ();
		flow.gameStartPanel = new GameObject ("start");
		flow.gamePlayPanel = new GameObject ("play");
		flow.gamePausePanel = new GameObject ("pause");
		flow.gameQuitPanel = new GameObject ("quit");
		flow.gameWastedPanel = new GameObject ("wasted");
		flow.gameBustedPanel = new GameObject ("busted");
		flow.gameWrackedPanel = new GameObject ("wracked");
		flow.highestCoins = new GameObject ("highestCoins").AddComponent<Text> ();
		flow.score = new GameObject ("score").AddComponent<Text> ();
		flow.highestTime = new GameObject ("highestTime").AddComponent<Text> ();
		flow.time = new GameObject ("time").AddComponent<Text> ();
		flow.musicBtn = new GameObject ("music");
		flow.musicMuteBtn = new GameObject ("musicMute");
		flow.soundBtn = new GameObject ("sound");
		flow.soundMuteBtn = new GameObject ("soundMute");
		flow.panel = Prefab ("panel");
		flow.button = Prefab ("button");

		GameObject money = Prefab ("Money", "Money");
		money.AddComponent<RotateCoin> ();
		Trigger (money.AddComponent<Collider> (), 1);
		GameObject player = new GameObject ("Player") { tag = "Player" };
		player.transform.position = new Vector3 (349.25f, 1, -1100);
		player.AddComponent<Collider> ().radius = 2;
		generateMoney coins = player.AddComponent<generateMoney> ();
		coins.money = money;
		coins.parent = new GameObject ("Coins");
		coins.impact = new AudioClip { name = "coin" };
		coins.gameStart = flow;
		player.AddComponent<AudioSource> ();
		flow.obj = player.AddComponent<VehicleStandardInput> ();
		player.AddComponent<RigidbodyPause> ();
		flow.totalCoin = coins;

		GameObject tree = Prefab ("Tree", "Tree");
		ParicalEmitter emitter = tree.AddComponent<ParicalEmitter> ();
		emitter.particales = Prefab ("Particles");
		emitter.impact = new AudioClip { name = "crash" };
		Trigger (tree.AddComponent<MeshCollider> (), 2);
		tree.AddComponent<MeshRenderer> ();
		tree.AddComponent<AudioSource> ();
		CreateTrees trees = new GameObject ("Trees").AddComponent<CreateTrees> ();
		trees.tree = tree;
		trees.noOfTrees = 20;

		GameObject camera = new GameObject ("Main Camera");
		// Starts 9 above the player, who stands at height 1, and 10 behind it on z.
		camera.transform.position = new Vector3 (349.25f, 10, -1110);
		camera.AddComponent<Camera2DFollow> ().target = player.transform;
		camera.AddComponent<LookAt> ().target = player.transform;
		flow.listener = camera.AddComponent<AudioListener> ();

		GameObject water = new GameObject ("Water");
		water.transform.position = new Vector3 (600, 0, -900);
		WastedScript wasted = water.AddComponent<WastedScript> ();
		wasted.obj = flow;
		wasted.cameraObj = camera;
		wasted.waterWave = Prefab ("Wave");
		wasted.impact = new AudioClip { name = "splash" };
		water.AddComponent<AudioSource> ();
		Trigger (water.AddComponent<Collider> (), 50);

		RestartGame restart = new GameObject ("RestartGame").AddComponent<RestartGame> ();
		// These are separate objects from PanelFlow's panels of the same names, so Show prints
		// RestartGame's set on its own.
		restart.gameStartPanel = new GameObject ("start");
		restart.playPanel = new GameObject ("play");
		restart.pausePanel = new GameObject ("pause");
	}
}

/*
 * Drives the scene only as the host does, through Game.Command, and checks what it prints, since
 * Console output is captured into a StringWriter. xUnit builds a fresh instance for every test.
 * The constructor therefore wipes the prefs, resets the static flags a reload leaves alone, and
 * loads level 0 anew. Printed clears the capture first, so each call returns only the output of
 * its own commands. Timings are counted in frames of 1/60 s, which the assertions turn into
 * seconds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets._2D;
using Xunit;

// One test a job of shared/design.md, through the example's own scene and commands. The engine's
// state is static, so all stay in this one class and run one after another.
public class JobTests
{
	// Each road's box as generateMoney places its coins: x from, x to, z from, z to.
	static readonly float[,] roads = { { 349f, 349.5f, -1108.5f, -713.5f }, { -148f, 349.5f, -714f, -713.5f }, { -101f, 396f, -1054f, -1054f },
		{ -101f, -100.5f, -1053f, -660f }, { 249f, 249.5f, -1042f, -725.5f }, { -1f, -0.5f, -1042f, -725f } };

	readonly StringWriter output = new StringWriter ();
	readonly generateMoney coins;

	public JobTests ()
	{
		// DeleteAll also rewrites the prefs file empty, and LoadLevel leaves timeScale, the quit
		// flag and the ad count as the last test left them, so each is reset here before the
		// reload.
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1f;
		Application.quit = false;
		AdsManager.Instance.shown = 0;
		Console.SetOut (output);
		Game.Load ();
		coins = Game.Find<generateMoney> ();
		// Off the map, so that the first frames touch nothing.
		Game.Command ("move 0 0");
	}

	string Printed (params string[] commands)
	{
		output.GetStringBuilder ().Clear ();
		foreach (string command in commands)
			Game.Command (command);
		return output.ToString ();
	}

	string Show () { return Printed ("show"); }
	/// <summary>
	/// Puts the player on the object's x and z at height 1 and runs one frame, the frame in which
	/// Engine.Frame finds the contact and sends OnTriggerEnter.
	/// </summary>
	string MoveOnto (GameObject o) { return Printed ($"move {o.transform.position.x} {o.transform.position.z}", "frames 1"); }
	/// <summary>
	/// Inactive objects, such as the prefab templates, are left out.
	/// </summary>
	static GameObject[] Tagged (string tag) { return GameObject.FindGameObjectsWithTag (tag); }

	static bool OnRoad (int i, Vector3 p)
	{
		// Requires y to be exactly 1, the height move also uses, and x and z inside road i's box,
		// bounds included.
		return p.y == 1 && p.x >= roads[i, 0] && p.x <= roads[i, 1] && p.z >= roads[i, 2] && p.z <= roads[i, 3];
	}

	// A tree with no other tree or coin near it, so that touching it touches nothing else.
	static GameObject LoneTree ()
	{
		GameObject[] near = Tagged ("Tree").Concat (Tagged ("Money")).ToArray ();
		// 10 is more than the touch distances of 4 for a tree and 3 for a coin, so standing on
		// this tree reaches nothing else. First throws if every tree has a neighbour.
		return Tagged ("Tree").First (t => near.All (o => o == t || Vector3.Distance (o.transform.position, t.transform.position) > 10));
	}

	[Fact]
	public void StartScreenSeedsPrefsOnFirstRunAndShowsTheBests ()
	{
		PlayerPrefs.SetInt ("TotalCoins", 7);
		Game.Load ();
		// TotalCoins is set before the reload to show that the prefs outlive LoadLevel; the other
		// three keys the test expects to be created at start.
		Assert.Contains ("shown: start music sound\nscore 0, time 0, best coins 7, best time 0\n", Printed ("frames 1", "show"));
		Assert.Equal (7, PlayerPrefs.GetInt ("TotalCoins"));
		Assert.True (PlayerPrefs.HasKey ("TotalTime"));
		Assert.Equal (1, PlayerPrefs.GetInt ("BackgroundMusic"));
		Assert.Equal (1, PlayerPrefs.GetInt ("SoundMusic"));
	}

	[Fact]
	public void PlayShowsThePlayPanelStartsTheMusicAndRunsTheTimer ()
	{
		// 150 frames are 2.5 s, which the test expects to read as time 2.
		string shown = Printed ("click PanelFlow.startGame", "frames 150", "show");
		Assert.Contains ("shown: play music sound\nscore 0, time 2,", shown);
		Assert.Contains ("music playing,", shown);
	}

	[Fact]
	public void EscapeInPlayPausesEverythingAndEscapeAgainResumes ()
	{
		// After 60 frames (1 s), Escape sets time scale 0, so the next 120 frames add nothing and
		// the time still reads 1. After resuming, 90 more frames bring it to 2.5 s, read as 2.
		string paused = Printed ("click PanelFlow.startGame", "frames 60", "key Escape", "frames 120", "show");
		Assert.Contains ("shown: pause music sound\nscore 0, time 1,", paused);
		Assert.Contains ("music paused,", paused);
		Assert.Contains ("ads 1, time scale 0,", paused);
		string resumed = Printed ("key Escape", "frames 90", "show");
		Assert.Contains ("shown: play music sound\nscore 0, time 2,", resumed);
		Assert.Contains ("music playing,", resumed);
		Assert.Contains ("time scale 1,", resumed);
	}

	[Fact]
	public void EscapeOnTheStartScreenOpensTheQuitDialog ()
	{
		Assert.Contains ("shown: quit music sound\n", Printed ("frames 1", "key Escape", "show"));
		Assert.Contains ("time scale 0,", Show ());
		Assert.Contains ("shown: start music sound\n", Printed ("key Escape", "show"));
		// Escape opens the dialog again, so dontQuitGame is clicked while it shows. The test
		// expects scale 1 and the start screen after it.
		Assert.Contains ("time scale 1,", Printed ("key Escape", "click PanelFlow.dontQuitGame", "show"));
		Assert.Contains ("shown: start music sound\n", Show ());
		Assert.False (Application.quit);
		Game.Command ("click PanelFlow.doQuitGame");
		Assert.True (Application.quit);
	}

	[Fact]
	public void MusicButtonMutesAndSwapsItsButtons ()
	{
		Assert.Contains ("music stopped muted,", Printed ("frames 1", "click PanelFlow.BackgroundMusicButton", "show"));
		Assert.Equal (0, PlayerPrefs.GetInt ("BackgroundMusic"));
		Assert.Contains ("shown: start musicMute sound\n", Printed ("frames 1", "show"));
		string on = Printed ("click PanelFlow.BackgroundMusicButton", "frames 1", "show");
		Assert.Equal (1, PlayerPrefs.GetInt ("BackgroundMusic"));
		Assert.Contains ("shown: start music sound\n", on);
		Assert.Contains ("music stopped,", on);
	}

	[Fact]
	public void SoundButtonSilencesPickupsAndSwapsItsButtons ()
	{
		string off = Printed ("click PanelFlow.startGame", "click PanelFlow.SoundButtons", "frames 1", "show");
		Assert.Equal (0, PlayerPrefs.GetInt ("SoundMusic"));
		Assert.Contains ("shown: play music soundMute\n", off);
		Assert.Contains ("sound paused", off);
		// With sound off, AudioListener.pause is set, shown as "sound paused". PlayOneShot prints
		// nothing while it is, so the pickup gives no "sound:" line.
		Assert.DoesNotContain ("sound:", MoveOnto (Tagged ("Money")[0]));
		Game.Command ("click PanelFlow.SoundButtons");
		Assert.Equal (1, PlayerPrefs.GetInt ("SoundMusic"));
		Assert.Contains ("sound: coin", MoveOnto (Tagged ("Money")[0]));
	}

	[Fact]
	public void SixCoinsStartOneOnEachRoadUnderTheCoinsParent ()
	{
		// Tag lookup keeps creation order and skips the inactive template, so index i is the coin
		// made i-th, expected on road i.
		GameObject[] money = Tagged ("Money");
		Assert.Equal (6, money.Length);
		for (int i = 0; i < 6; i++) {
			Assert.True (OnRoad (i, money[i].transform.position), "coin " + i + " at " + money[i].transform.position);
			Assert.Same (coins.parent.transform, money[i].transform.parent);
		}
	}

	[Fact]
	public void TouchingACoinCountsItAndPutsItBackOnItsRoadFarAway ()
	{
		Game.Command ("click PanelFlow.startGame");
		// Touching only a lone tree must leave the count at 0.
		MoveOnto (LoneTree ());
		Assert.Equal (0, coins.noOfCoins);
		// Road 5 is the shortest, so a respawn too near would show within a few pickups.
		for (int n = 1; n <= 5; n++) {
			// The test expects the respawned coin to take index 5 again. It must be a new object
			// on road 5, at least 50 from where the old one was.
			GameObject coin = Tagged ("Money")[5];
			Vector3 was = coin.transform.position;
			Assert.Contains ("sound: coin", MoveOnto (coin));
			Assert.Equal (n, coins.noOfCoins);
			GameObject[] money = Tagged ("Money");
			Assert.Equal (6, money.Length);
			Assert.DoesNotContain (coin, money);
			Assert.True (OnRoad (5, money[5].transform.position));
			Assert.True (Vector3.Distance (was, money[5].transform.position) >= 50f);
		}
		Assert.Contains ("score 5,", Printed ("frames 1", "show"));
	}

	[Fact]
	public void CoinsTurnTenDegreesAboutUpEachFrame ()
	{
		Transform coin = Tagged ("Money")[0].transform;
		Game.Command ("frames 3");
		// Three frames at 10 degrees each give 30 about y.
		Assert.Equal (new Vector3 (0, 30, 0), coin.eulerAngles);
	}

	[Fact]
	public void AKnockedTreeLeavesParticlesHidesAndGoesASecondLater ()
	{
		Assert.Equal (20, Tagged ("Tree").Length);
		CreateTrees trees = Game.Find<CreateTrees> ();
		Assert.Equal (20, trees.noOfTrees);
		GameObject tree = LoneTree ();
		Vector3 at = tree.transform.position;
		Assert.Contains ("sound: crash", MoveOnto (tree));
		Assert.Equal (19, trees.noOfTrees);
		Assert.False (tree.GetComponent<MeshRenderer> ().enabled);
		Assert.False (tree.GetComponent<MeshCollider> ().enabled);
		Assert.Equal (new Vector3 (at.x, 5f, at.z), Engine.objects.Last (o => o.name == "Particles").transform.position);
		// The tree goes at the end of the first frame at or past its death time. Five frames short
		// of one second (the crash frame and 58 more) it stays, and 4 more frames pass the second.
		Game.Command ("frames 58");
		Assert.Contains (tree, Engine.objects);
		Game.Command ("frames 4");
		Assert.DoesNotContain (tree, Engine.objects);
	}

	[Fact]
	public void TheWaterWastesThePlayerAfterHalfASecondAndShowsPanelAndButtonLater ()
	{
		Game.Command ("click PanelFlow.startGame");
		Game.Command ("frames 60");
		Assert.Contains ("sound: splash", MoveOnto (Game.Find<WastedScript> ().gameObject));
		Assert.Equal (Game.Player ().position, Engine.objects.Last (o => o.name == "Wave").transform.position);
		Assert.False (Game.Find<LookAt> ().enabled);
		// The contact frame plus 29 is 30 frames, about 0.5 s, and the player is not yet paused; 2
		// more frames pass half a second.
		Assert.Contains ("shown: play music sound\n", Printed ("frames 29", "show"));
		Assert.False (Game.Player ().GetComponent<EVP.RigidbodyPause> ().pause);
		Assert.Contains ("shown: wasted music sound\n", Printed ("frames 2", "show"));
		Assert.True (Game.Player ().GetComponent<EVP.RigidbodyPause> ().pause);
		Assert.Contains ("shown: wasted music sound\n", Printed ("frames 28", "show"));
		// The 60 frames played before the contact give the saved best time of 1. Between 60 and 64
		// frames after the contact, about a second, the panel and button are expected to appear.
		string later = Printed ("frames 4", "show");
		Assert.Contains ("shown: wasted panel button music sound\n", later);
		Assert.Contains ("music stopped,", later);
		Assert.Contains ("ads 1,", later);
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalTime"));
	}

	[Fact]
	public void BustedAndWrackedEachKeepEveryBestOnItsOwn ()
	{
		// The bests start at 1 coin and 5 s. The busted run's 2 coins beat the first, but its 3 s
		// do not beat 5. The wracked run's 400 frames, about 6.7 s, beat 5, while its 0 coins
		// leave 2.
		PlayerPrefs.SetInt ("TotalCoins", 1);
		PlayerPrefs.SetInt ("TotalTime", 5);
		Game.Command ("click PanelFlow.startGame");
		MoveOnto (Tagged ("Money")[0]);
		MoveOnto (Tagged ("Money")[0]);
		string busted = Printed ("frames 180", "click PanelFlow.busted", "show");
		Assert.Contains ("shown: busted music sound\n", busted);
		Assert.Contains ("music stopped,", busted);
		Assert.Contains ("ads 1,", busted);
		Assert.Equal (2, PlayerPrefs.GetInt ("TotalCoins"));
		Assert.Equal (5, PlayerPrefs.GetInt ("TotalTime"));
		string wracked = Printed ("click PanelFlow.restartGame", "click PanelFlow.startGame", "frames 400", "click PanelFlow.wracked", "show");
		Assert.Contains ("shown: wracked music sound\n", wracked);
		Assert.Contains ("music stopped,", wracked);
		Assert.Contains ("ads 2,", wracked);
		Assert.Equal (2, PlayerPrefs.GetInt ("TotalCoins"));
		Assert.Equal (6, PlayerPrefs.GetInt ("TotalTime"));
	}

	[Fact]
	public void RestartReloadsAtNormalTimeShowingTheNewBests ()
	{
		Game.Command ("click PanelFlow.startGame");
		MoveOnto (Tagged ("Money")[0]);
		string restarted = Printed ("frames 120", "click PanelFlow.busted", "key Escape", "click PanelFlow.restartGame", "frames 1", "show");
		// One coin and 120 frames (2 s) become the bests that the reloaded start screen is
		// expected to show.
		Assert.Contains ("shown: start music sound\nscore 0, time 0, best coins 1, best time 2\n", restarted);
		Assert.Contains ("time scale 1,", restarted);
	}

	[Fact]
	public void RestartGamePanelsPauseResumeAndRestartAtNormalTime ()
	{
		Assert.Contains ("RestartGame panel start\n", Show ());
		Assert.Contains ("RestartGame panel play\n", Printed ("click RestartGame.startGame", "show"));
		Assert.Contains ("time scale 0, RestartGame panel pause\n", Printed ("click RestartGame.Pause", "show"));
		Assert.Contains ("time scale 1, RestartGame panel play\n", Printed ("click RestartGame.Play", "show"));
		// Restart is clicked while paused; 60 frames later the test expects the start panel again
		// at scale 1.
		Assert.Contains ("time scale 1, RestartGame panel start\n", Printed ("click RestartGame.Pause", "click RestartGame.Restart", "frames 60", "show"));
	}

	[Fact]
	public void TheCameraFollowsWithDampingAndLeadsTheWayTheTargetMoves ()
	{
		Transform camera = Game.Find<Camera2DFollow> ().transform;
		// The constructor left the player at x 0 and z 0; 600 frames, 10 s, let the camera settle
		// on x 0.
		Game.Command ("frames 600");
		Assert.Equal (0f, camera.position.x, 1);
		Game.Command ("move 20 0");
		Game.Command ("frames 1");
		// One frame after the 20-unit jump, the camera has moved only part of the way. After 120
		// more frames it is expected past 20, ahead of the player, and still 10 behind on z.
		Assert.InRange (camera.position.x, 0.01f, 5f);
		Game.Command ("frames 120");
		Assert.InRange (camera.position.x, 20.1f, 23f);
		Assert.Equal (-10f, camera.position.z, 1);
	}

	[Fact]
	public void TheCameraKeepsTurnedToThePlayer ()
	{
		Transform camera = Game.Find<LookAt> ().transform;
		foreach (string move in new[] { "move 30 -20", "move -40 -900" }) {
			Game.Command (move);
			Game.Command ("frames 1");
			Vector3 d = Game.Player ().position - camera.position;
			// The expected yaw uses LookAt's own formula, in degrees from 0 to 360, compared to
			// one decimal place.
			Assert.Equal ((Math.Atan2 (d.x, d.z) * 180 / Math.PI + 360) % 360, camera.eulerAngles.y, 1);
		}
	}
}

/*
 * Runs the game's menu flow over seven UI panels, applies the audio settings and records the best
 * run. Start shows only the start panel and loads the stored bests. Each public state method then
 * shows one panel, hides the other six and sets Time.timeScale. Every frame, Update reapplies the
 * stored music and sound flags, shows the coin count and timer kept by generateMoney, and sends
 * Escape to the quit dialog or to pause depending on isGameStart. The three ending methods share
 * endGame, which keeps the larger of the stored and current values.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using EVP;

public class PanelFlow : MonoBehaviour {

	public GameObject gameStartPanel;
	public GameObject gamePlayPanel;
	public GameObject gamePausePanel;
	public GameObject gameQuitPanel;
	public GameObject gameWastedPanel;
	public GameObject gameBustedPanel;
	public GameObject gameWrackedPanel;
	public Text highestCoins;
	public Text score;
	public Text highestTime;
	public Text time;

	public VehicleStandardInput obj;
	/// <summary>
	/// Set true by startGame and never cleared in this class. Update reads it to route Escape.
	/// </summary>
	public bool isGameStart;

	private bool escPushed;
	private bool clicked;
	private int maxCoins;
	private float maxTime;


	public GameObject musicBtn;
	public GameObject musicMuteBtn;
	public GameObject soundBtn;
	public GameObject soundMuteBtn;
	public generateMoney totalCoin;
	public AudioListener listener;
	public AudioSource source;
	public GameObject panel;
	public GameObject button;
	/// <summary>
	/// Writes a default only where a key is missing, so stored bests and settings survive restarts:
	/// zero for the two bests and 1 (on) for music and sound. It also caches the AudioSource that
	/// Update and the state methods use.
	/// </summary>
	private void InitializePlayerPrefs()
	{
		source = GetComponent<AudioSource> ();
		if(!PlayerPrefs.HasKey("TotalCoins"))
			PlayerPrefs.SetInt("TotalCoins",0);

		if(!PlayerPrefs.HasKey("TotalTime"))
			PlayerPrefs.SetInt("TotalTime",0);

		if(!PlayerPrefs.HasKey("BackgroundMusic"))
			PlayerPrefs.SetInt("BackgroundMusic",1);

		if(!PlayerPrefs.HasKey("SoundMusic"))
			PlayerPrefs.SetInt("SoundMusic",1);
	}

	// Use this for initialization
	void Start () {

		gameStartPanel.SetActive (true);
		gamePlayPanel.SetActive (false);
		gamePausePanel.SetActive (false);
		gameQuitPanel.SetActive (false);
		gameWastedPanel.SetActive (false);
		gameBustedPanel.SetActive (false);
		gameWrackedPanel.SetActive (false);

		InitializePlayerPrefs ();
		maxCoins = PlayerPrefs.GetInt ("TotalCoins");
		// The key holds an int, so maxTime shows whole seconds with no decimals.
		maxTime = PlayerPrefs.GetInt ("TotalTime");

		print (maxCoins.ToString ());
		highestCoins.text = maxCoins.ToString ();
		highestTime.text = maxTime.ToString ();
	}
	
	// Update is called once per frame
	void Update () {

		// The flags are reapplied every frame, so the toggle handlers below only need to flip the
		// stored value. The mute state and the visible icons follow on the next frame.
		if (PlayerPrefs.GetInt ("BackgroundMusic") == 0) {
			source.mute = true;
			musicMuteBtn.SetActive (true);
			musicBtn.SetActive (false);
		} else {
			source.mute=false;
			musicMuteBtn.SetActive (false);
			musicBtn.SetActive (true);
		}
		if (PlayerPrefs.GetInt ("SoundMusic") == 0) {
			// AudioListener.pause is static and pauses all audio the listener plays, while the
			// music setting mutes only this object's source.
			AudioListener.pause = true;
			soundMuteBtn.SetActive (true);
			soundBtn.SetActive (false);
		} else {
			AudioListener.pause = false;
			soundMuteBtn.SetActive (false);
			soundBtn.SetActive (true);
		}
		score.text = totalCoin.noOfCoins.ToString ();
		// The cast truncates, so a timer of 12.9 seconds shows as 12.
		time.text = ((int)totalCoin.timer).ToString ();
		// Before play starts, Escape toggles the quit dialog. During play it toggles pause.
		// escPushed is shared by both. The methods that open and close the dialog or the pause set
		// it too, so a button's change is followed by the next Escape.
		if(Input.GetKeyDown (KeyCode.Escape) && !isGameStart)
		{
			if(escPushed == false )
			{	
				quitGame ();
				escPushed = true;
			}
			else if(escPushed == true)
			{		
				unQuitGame ();
				escPushed = false;
			}
		}
			

		if(Input.GetKeyDown (KeyCode.Escape) && isGameStart)
		{
			if(escPushed == false )
			{	
				pauseGame ();
				escPushed = true;
			}
			else if(escPushed == true)
			{		
				startGame ();
				escPushed = false;
			}
		}
			
	}
		
	public void unQuitGame()
	{
		Time.timeScale = 1f;
		gameStartPanel.SetActive (true);
		gamePlayPanel.SetActive (false);
		gamePausePanel.SetActive (false);
		gameQuitPanel.SetActive (false);
		gameWastedPanel.SetActive (false);
		gameBustedPanel.SetActive (false);
		gameWrackedPanel.SetActive (false);
		escPushed = false;
	}

	public void startGame()
	{
		Time.timeScale = 1f;
		// After pauseGame, Pause leaves isPlaying false, so resuming from pause takes the Play
		// branch.
		if (!source.isPlaying) {
			source.Play ();
		} else {
			source.mute = true;
		}
		gamePlayPanel.SetActive (true);
		gameStartPanel.SetActive (false);
		gamePausePanel.SetActive (false);
		gameQuitPanel.SetActive (false);
		gameWastedPanel.SetActive (false);
		gameBustedPanel.SetActive (false);
		gameWrackedPanel.SetActive (false);
		isGameStart = true;
		escPushed = false;
	}
		

	public void pauseGame()
	{
		// With timeScale at 0, Time.deltaTime is 0, so the timer in generateMoney stops growing
		// while paused.
		Time.timeScale = 0f;

		source.Pause ();
		gamePlayPanel.SetActive (false);
		gameStartPanel.SetActive (false);
		gamePausePanel.SetActive (true);
		gameQuitPanel.SetActive (false);
		gameWastedPanel.SetActive (false);
		gameBustedPanel.SetActive (false);
		gameWrackedPanel.SetActive (false);
		escPushed = true;
		print ("Paused Called...");
		// Each pause also shows an interstitial ad through the AdsManager singleton.
		AdsManager.Instance.ShowHeyzapInterstitial ();

	}

	public void restartGame()
	{
		Time.timeScale = 1f;
		Application.LoadLevel (Application.loadedLevel);
	}
		

	public void quitGame()
	{
		// Freezes time while the quit dialog is open; doQuitGame and dontQuitGame are its two
		// answers.
		Time.timeScale = 0f;
		gamePlayPanel.SetActive (false);
		gameStartPanel.SetActive (false);
		gamePausePanel.SetActive (false);
		gameQuitPanel.SetActive (true);
		gameWastedPanel.SetActive (false);
		gameBustedPanel.SetActive (false);
		gameWrackedPanel.SetActive (false);
		escPushed = true;
	}

	public void doQuitGame()
	{
		Application.Quit ();
	}

	public void dontQuitGame()
	{
		unQuitGame ();
	}
		
	public void BackgroundMusicButton()
	{
		// Any stored value other than 1 counts as off, so in that case the button turns music on.
		if (PlayerPrefs.GetInt ("BackgroundMusic") == 1) {
			source.mute = true;
			PlayerPrefs.SetInt ("BackgroundMusic", 0);
		} else {
			source.mute = false;
			PlayerPrefs.SetInt ("BackgroundMusic", 1);
		}
	}
	public void SoundButtons()
	{
		print ("Image Clicked" + PlayerPrefs.GetInt ("SoundMusic"));
		if(PlayerPrefs.GetInt("SoundMusic")==1)
		{
			AudioListener.pause = true;

			PlayerPrefs.SetInt("SoundMusic", 0);

		}
		else{
			AudioListener.pause = false;

			PlayerPrefs.SetInt("SoundMusic", 1);
		}
	}

	/// <summary>
	/// Shows panel and button half a second after the call, measured in scaled time; only wasted
	/// starts it.
	/// </summary>
	IEnumerator waitForEnding()
	{
		yield return new WaitForSeconds (0.5f);
		panel.SetActive(true);
		button.SetActive(true);
	}
	public void wasted()
	{
		source.Stop ();
		gamePlayPanel.SetActive (false);
		gameStartPanel.SetActive (false);
		gamePausePanel.SetActive (false);
		gameQuitPanel.SetActive (false);
		gameWastedPanel.SetActive (true);
		gameBustedPanel.SetActive (false);
		gameWrackedPanel.SetActive (false);
		endGame ();
		StartCoroutine (waitForEnding());

	}

	public void busted()
	{
		print ("Busted Called");
		source.Stop ();
		gamePlayPanel.SetActive (false);
		gameStartPanel.SetActive (false);
		gamePausePanel.SetActive (false);
		gameQuitPanel.SetActive (false);
		gameWastedPanel.SetActive (false);
		gameBustedPanel.SetActive (true);
		gameWrackedPanel.SetActive (false);
		endGame ();
	}

	public void wracked()
	{
		source.Stop ();
		gamePlayPanel.SetActive (false);
		gameStartPanel.SetActive (false);
		gamePausePanel.SetActive (false);
		gameQuitPanel.SetActive (false);
		gameWastedPanel.SetActive (false);
		gameBustedPanel.SetActive (false);
		gameWrackedPanel.SetActive (true);
		endGame ();

	}

	/// <summary>
	/// Writes each stored best only when the current run beats it. For example, with 20 coins
	/// stored, collecting 25 writes 25, while 15 leaves 20. The time check compares the float timer
	/// with the stored int, so 61.8 beats a stored 61 yet writes 61 again.
	/// </summary>
	public void endGame()
	{
		int maxCoins = PlayerPrefs.GetInt ("TotalCoins");
		int maxTime = PlayerPrefs.GetInt ("TotalTime");
		if (totalCoin.noOfCoins > maxCoins) {
			PlayerPrefs.SetInt ("TotalCoins", totalCoin.noOfCoins);	
		}
		if (totalCoin.timer > maxTime) {
			PlayerPrefs.SetInt ("TotalTime", (int)totalCoin.timer);	
		}



		print ("EndGame Called...");

		AdsManager.Instance.ShowHeyzapInterstitial ();
	}

}

/*
 * Switches among a start, a play and a pause panel, showing exactly one. Pause sets Time.timeScale
 * to 0 and Play sets it back to 1, while startGame leaves time unchanged; Restart loads the first
 * scene.
 */
using UnityEngine;

public class RestartGame : MonoBehaviour {

	public GameObject gameStartPanel;
	public GameObject playPanel;
	public GameObject pausePanel;
	void Start () {
		gameStartPanel.SetActive (true);
		playPanel.SetActive (false);
		pausePanel.SetActive (false);
	}

	void Update () {
	
	}
	public void startGame()
	{
		gameStartPanel.SetActive (false);
		playPanel.SetActive (true);
		pausePanel.SetActive (false);
	}
	public void Restart()
	{
		// Loads scene index 0 at normal time, so restarting from pause does not start frozen.
		Time.timeScale = 1f;
		Application.LoadLevel (0);

	}
	public void Pause()
	{
		Time.timeScale = 0f;
		gameStartPanel.SetActive (false);
		pausePanel.SetActive (true);
		playPanel.SetActive (false);
	}

	public void Play()
	{
		Time.timeScale = 1f;
		gameStartPanel.SetActive (false);
		pausePanel.SetActive (false);
		playPanel.SetActive (true);
	}
}

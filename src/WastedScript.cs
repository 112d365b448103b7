/*
 * When the Player enters this trigger, plays the impact clip and spawns the water wave at the
 * player; other colliders are ignored. The Wait coroutine turns off the camera's LookAt at once,
 * then half a second later pauses the player's rigidbody through RigidbodyPause and calls
 * PanelFlow.wasted.
 */
using UnityEngine;
using System.Collections;

public class WastedScript : MonoBehaviour {

	public PanelFlow obj;
	public GameObject cameraObj;
	LookAt lookAtPlayer;
	public GameObject waterWave;

	public AudioClip impact;
	public AudioSource source;

	// Use this for initialization
	void Start () {
		source = GetComponent<AudioSource> ();
		lookAtPlayer = cameraObj.GetComponent<LookAt> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator Wait(Collider other)
	{
		print (lookAtPlayer);
		lookAtPlayer.enabled = false;

		yield return new WaitForSeconds (0.5f);
		other.gameObject.GetComponent<EVP.RigidbodyPause> ().pause = true;
		obj.wasted ();
	}



	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.CompareTag("Player"))
		{
			source.PlayOneShot (impact);
			GameObject wave = Instantiate (waterWave);
			wave.transform.position = other.gameObject.transform.position;
			StartCoroutine (Wait (other));
		}
	}
}

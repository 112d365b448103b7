using UnityEngine;

public class RotateCoin : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The rotation is per frame rather than per second, so the spin speed depends on the frame
		// rate.
		transform.Rotate(Vector3.up * 10);
	}
}

using UnityEngine;

/// <summary>
/// Keeps the camera turned to the target. WastedScript disables it when the car falls in the water.
/// </summary>
public class LookAt : MonoBehaviour {

	public Transform target;

	void Update () {
		transform.LookAt (target);
	}
}

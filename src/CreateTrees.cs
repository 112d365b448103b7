using UnityEngine;

/// <summary>
/// Plants the trees at random points of the map and keeps their count, which ParicalEmitter lowers
/// when one is knocked down.
/// </summary>
public class CreateTrees : MonoBehaviour {

	public GameObject tree;
	public int noOfTrees;

	void Start () {
		// The span of generateMoney's roads.
		for (int i = 0; i < noOfTrees; i++) {
			GameObject t = Instantiate (tree);
			t.transform.position = new Vector3 (Random.Range (-148f, 397f), 0, Random.Range (-1108.5f, -659f));
		}
	}
}

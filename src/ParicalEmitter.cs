/*
 * On any trigger entry, spawns the particle prefab at this object's x and z at height 5 and
 * disables the mesh collider and renderer. It plays the impact clip only for the Player, lowers
 * the tree count on the first CreateTrees found and destroys this object a second later.
 */
using UnityEngine;

public class ParicalEmitter : MonoBehaviour {

	public GameObject particales;
	MeshCollider mc;
	MeshRenderer mr;

	public AudioClip impact;
	public AudioSource source;

	private bool checkAudio;
	public CreateTrees ctree;


	void Start () {
		source = GetComponent<AudioSource> ();
		mc = GetComponent<MeshCollider> ();
		mr = GetComponent<MeshRenderer> ();

	}

	void Update () {


	}

	void OnTriggerEnter(Collider other)
	{
		GameObject effect = Instantiate(particales);
		effect.transform.position = new Vector3(gameObject.transform.position.x, 5f, gameObject.transform.position.z);
		mc.enabled = false;
		mr.enabled = false;
			if (other.gameObject.CompareTag ("Player")) {
				source.PlayOneShot (impact);
			}

		CreateTrees createTrees = (CreateTrees) FindObjectOfType(typeof(CreateTrees));
		createTrees.noOfTrees--;
		Destroy(gameObject, 1f);
	}
}

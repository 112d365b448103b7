using UnityEngine;

/// <summary>
/// Sits on the player. It keeps six coins, one per road segment, and counts pickups plus the
/// in-play timer.
/// </summary>
public class generateMoney : MonoBehaviour {

	public GameObject money;
	public GameObject parent;
	private GameObject triggered;

	public AudioClip impact;
	public AudioSource source;
	public int noOfCoins=0;
	public float timer;

	public PanelFlow gameStart;
	 void Start () {
		source = GetComponent<AudioSource> ();

		// Each entry is a thin box along one road, with one axis spanning only about 0.5 units.
		// The int overloads use an exclusive max, so (-1054, -1053) always yields -1054.
		road [0] = new Vector3 (Random.Range (349f, 349.5f), 1, Random.Range (-1108.5f, -713.5f));
		road [1] = new Vector3 (Random.Range (-148f, 349.5f), 1, Random.Range (-714f, -713.5f));
		road [2] = new Vector3 ((float)Random.Range (-101, 397), 1, (float)Random.Range (-1054, -1053));
		road [3] = new Vector3 (Random.Range (-101f, -100.5f), 1, (float)Random.Range (-1053, -659));
		road [4] = new Vector3 (Random.Range (249f, 249.5f), 1, Random.Range (-1042f, -725.5f));
		road [5] = new Vector3 (Random.Range (-1f, -0.5f), 1, Random.Range (-1042f, -725f));


		for (int i = 0; i < 6; i++) {
			obj [i] = Instantiate (money);
			obj [i].transform.position = road [i];
			obj [i].transform.parent = parent.transform;
		}

	}
	void Update () {
		if (gameStart.isGameStart) {
			// The timer counts only after start, and pausing stops it through the time scale.
			timer += Time.deltaTime;
		}
	
	}


	/// <summary>
	/// Index i always holds the coin for road i, and respawns reuse the same slot.
	/// </summary>
	GameObject[] obj=new GameObject[6];
	Vector3[] road = new Vector3[6];
	/// <summary>
	/// triggered holds the coin just taken, so only that coin is blocked until it is destroyed, even
	/// where its destruction sends no exit. Any trigger exit clears it.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		if (triggered != other.gameObject) {
			// If the touched coin is not in obj, k stays 0 and road 0's coin slot is overwritten
			// at the origin.
			int k = 0 ;
			if (other.gameObject.CompareTag ("Money")) {
				noOfCoins++;
				source.PlayOneShot (impact);
				Transform moneyTransform;
				moneyTransform = other.gameObject.transform;
				Vector3 instantiator = Vector3.zero;
			// Check each road to get a new location that cointains the coin.
				for (int i = 0; i < obj.Length; i++) {
					if(obj[i].transform == moneyTransform)
					{
						k = i;
						if(i==0)
						{
							instantiator = new Vector3 (Random.Range (349f, 349.5f), 1, Random.Range (-1108.5f, -713.5f));
						}
						if(i==1)
						{
							instantiator = new Vector3 (Random.Range (-148f, 349.5f), 1, Random.Range (-714f, -713.5f));
						}
						if(i==2)
						{
							instantiator = new Vector3 ((float)Random.Range (-101, 397), 1, (float)Random.Range (-1054, -1053));
						}
						if(i==3)
						{
							instantiator = new Vector3 (Random.Range (-101f, -100.5f), 1, (float)Random.Range (-1053, -659));
						}
						if(i==4)
						{
							instantiator = new Vector3 (Random.Range (249f, 249.5f), 1, Random.Range (-1042f, -725.5f));
						}
						if(i==5)
						{
							instantiator = new Vector3 (Random.Range (-1f, -0.5f), 1, Random.Range (-1042f, -725f));
						}
						// Re-rolls until the new spot is at least 50 units from the collected
						// coin, so a coin never respawns right where it was taken.
						while(Vector3.Distance(moneyTransform.position, instantiator)<50f)
						{
							if (i==0) {
								instantiator = new Vector3 (Random.Range (349f, 349.5f), 1, Random.Range (-1108.5f, -713.5f));
							}
							if (i==1) {
								instantiator = new Vector3 (Random.Range (-148f, 349.5f), 1, Random.Range (-714f, -713.5f));
							}
							if (i==2) {
								instantiator = new Vector3 ((float)Random.Range (-101, 397), 1, (float)Random.Range (-1054, -1053));
							}
							if (i==3) {
								instantiator = new Vector3 (Random.Range (-101f, -100.5f), 1, (float)Random.Range (-1053, -659));
							}
							if (i==4) {
								instantiator = new Vector3 (Random.Range (249f, 249.5f), 1, Random.Range (-1042f, -725.5f));
							}
							if (i==5) {
								instantiator = new Vector3 (Random.Range (-1f, -0.5f), 1, Random.Range (-1042f, -725f));
							}
						}
					}
				}
				Destroy (other.gameObject);
				obj [k] = Instantiate (money);
				obj [k].transform.position = instantiator;
				obj [k].transform.parent = parent.transform;
				triggered = other.gameObject;
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		triggered = null;
	}
}

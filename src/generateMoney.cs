/*
 * Keeps six coins, one on each of six road strips given as fixed coordinate ranges, and counts
 * pickups and times the run. Start places one coin per strip. A Money object staying in this
 * trigger is counted, destroyed and replaced by a new coin on the same strip at least 50 units
 * away. Update advances timer only while PanelFlow's isGameStart is true, and PanelFlow reads
 * noOfCoins and timer for its labels and stored bests.
 */
using UnityEngine;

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

		// Each strip is narrow on one axis, so coins lie along a line; road 0, for example, spans
		// x 349 to 349.5 and z across about 395 units.
		road [0] = new Vector3 (Random.Range (349f, 349.5f), 1, Random.Range (-1108.5f, -713.5f));
		road [1] = new Vector3 (Random.Range (-148f, 349.5f), 1, Random.Range (-714f, -713.5f));
		// With int arguments Random.Range excludes the maximum, so x is a whole number from -101
		// to 396 and z is always -1054.
		road [2] = new Vector3 (Random.Range (-101, 397), 1, Random.Range (-1054, -1053));
		road [3] = new Vector3 (Random.Range (-101f, -100.5f), 1, Random.Range (-1053, -659));
		road [4] = new Vector3 (Random.Range (249f, 249.5f), 1, Random.Range (-1042f, -725.5f));
		road [5] = new Vector3 (Random.Range (-1f, -0.5f), 1, Random.Range (-1042f, -725f));


		for (int i = 0; i < coins.Length; i++) {
			coins [i] = Instantiate (money);
			coins [i].transform.position = road [i];
			coins [i].transform.parent = parent.transform;
		}

	}
	void Update () {
		if (gameStart.isGameStart) {
			// Time.deltaTime scales with Time.timeScale, so the timer stops while PanelFlow has
			// time frozen.
			timer += Time.deltaTime;
		}
	
	}


	/// <summary>
	/// Index i of coins is the coin on road i; these field initializers run before Start fills the
	/// arrays.
	/// </summary>
	GameObject[] coins=new GameObject[6];
	Vector3[] road = new Vector3[6];
	/// <summary>
	/// triggered holds the coin just taken, so only that coin is blocked until it is destroyed, even
	/// where its destruction sends no exit. Any trigger exit clears it.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		if (triggered != other.gameObject) {
			// If the touched coin is not in coins, k stays 0 and road 0's coin slot is overwritten
			// at the origin.
			int k = 0 ;
			if (other.gameObject.CompareTag ("Money")) {
				noOfCoins++;
				source.PlayOneShot (impact);
				Transform moneyTransform = other.gameObject.transform;
				Vector3 newPosition = Vector3.zero;
			// Check each road to get a new location that cointains the coin.
				for (int i = 0; i < coins.Length; i++) {
					if(coins[i].transform == moneyTransform)
					{
						k = i;
						if(i==0)
						{
							newPosition = new Vector3 (Random.Range (349f, 349.5f), 1, Random.Range (-1108.5f, -713.5f));
						}
						if(i==1)
						{
							newPosition = new Vector3 (Random.Range (-148f, 349.5f), 1, Random.Range (-714f, -713.5f));
						}
						if(i==2)
						{
							newPosition = new Vector3 (Random.Range (-101, 397), 1, Random.Range (-1054, -1053));
						}
						if(i==3)
						{
							newPosition = new Vector3 (Random.Range (-101f, -100.5f), 1, Random.Range (-1053, -659));
						}
						if(i==4)
						{
							newPosition = new Vector3 (Random.Range (249f, 249.5f), 1, Random.Range (-1042f, -725.5f));
						}
						if(i==5)
						{
							newPosition = new Vector3 (Random.Range (-1f, -0.5f), 1, Random.Range (-1042f, -725f));
						}
						// Redraws until the point is at least 50 units from the taken coin; on
						// road 0, for example, a draw 30 units along z from it is rejected.
						while(Vector3.Distance(moneyTransform.position, newPosition)<50f)
						{
							if (i==0) {
								newPosition = new Vector3 (Random.Range (349f, 349.5f), 1, Random.Range (-1108.5f, -713.5f));
							}
							if (i==1) {
								newPosition = new Vector3 (Random.Range (-148f, 349.5f), 1, Random.Range (-714f, -713.5f));
							}
							if (i==2) {
								newPosition = new Vector3 (Random.Range (-101, 397), 1, Random.Range (-1054, -1053));
							}
							if (i==3) {
								newPosition = new Vector3 (Random.Range (-101f, -100.5f), 1, Random.Range (-1053, -659));
							}
							if (i==4) {
								newPosition = new Vector3 (Random.Range (249f, 249.5f), 1, Random.Range (-1042f, -725.5f));
							}
							if (i==5) {
								newPosition = new Vector3 (Random.Range (-1f, -0.5f), 1, Random.Range (-1042f, -725f));
							}
						}
					}
				}
				Destroy (other.gameObject);
				// The replacement reuses the same slot, so coins keeps one entry per strip.
				coins [k] = Instantiate (money);
				coins [k].transform.position = newPosition;
				coins [k].transform.parent = parent.transform;
				triggered = other.gameObject;
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		triggered = null;
	}
}

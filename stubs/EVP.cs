// Stand-in for the EVP vehicle physics package: only what the game's scripts use of it.
using UnityEngine;

namespace EVP
{
	public class VehicleStandardInput : MonoBehaviour
	{
	}

	// The real one freezes the car's rigidbody while pause is set; here the flag is all there is.
	public class RigidbodyPause : MonoBehaviour
	{
		public bool pause;
	}
}

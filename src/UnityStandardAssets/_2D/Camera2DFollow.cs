/*
 * Moves the camera smoothly after a target, adding a sideways look-ahead while the target moves
 * along x.
 */
using UnityEngine;
namespace UnityStandardAssets._2D
{
	public class Camera2DFollow : MonoBehaviour 
	{
		public Transform target;
		public float damping = 1;
		public float lookAheadFactor = 3;
		public float lookAheadReturnSpeed = 0.5f;
		public float lookAheadMoveThreshold = 0.1f;

		private float m_OffsetZ;
		private Vector3 m_LastTargetPosition;
		private Vector3 m_CurrentVelocity;
		private Vector3 m_LookAheadPos;


		// Use this for initialization
		private void Start ()
		{
			m_LastTargetPosition = target.position;
			// Keeps the starting z distance so following changes only x and y, and unparents the
			// camera so target movement is not applied to it twice.
			m_OffsetZ = (transform.position - target.position).z;
			transform.parent = null;
		}
	
	
		// Update is called once per frame
		private void Update ()
		{
			// only update lookahead pos if accelerating or changed direction
			float xMoveDelta = (target.position - m_LastTargetPosition).x;

			bool updateLookAheadTarget = Mathf.Abs(xMoveDelta) > lookAheadMoveThreshold;

			if (updateLookAheadTarget)
			{
				// With lookAheadFactor 3, a frame move of +0.2 in x beats the 0.1 threshold and
				// sets the look-ahead to (3, 0, 0). Smaller moves shrink it toward zero by 0.5
				// units per second.
				m_LookAheadPos = lookAheadFactor*Vector3.right*Mathf.Sign(xMoveDelta);
			}
			else
			{
				m_LookAheadPos = Vector3.MoveTowards(m_LookAheadPos, Vector3.zero, Time.deltaTime*lookAheadReturnSpeed);
			}

			Vector3 aheadTargetPos = target.position + m_LookAheadPos + Vector3.forward*m_OffsetZ;
			Vector3 newPos = Vector3.SmoothDamp(transform.position, aheadTargetPos, ref m_CurrentVelocity, damping);

			transform.position = newPos;

			m_LastTargetPosition = target.position;
		}
	}
}

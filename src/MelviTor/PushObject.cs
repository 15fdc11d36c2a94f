/*
 * Supplies hand targets and a parent Rigidbody for pushing. It logs an error if this object has
 * its own Rigidbody and marks both hand points with cyan gizmos when selected.
 */
using UnityEngine;

namespace MelviTor
{
	public class PushObject : MonoBehaviour
	{
		public Transform LeftHandPosition;

		public Transform RightHandPosition;

		public Rigidbody ParentRigidbody;

		private void Start()
		{
			if (GetComponent<Rigidbody>() != null)
			{
				Debug.LogError("You should not use rigidbody component to this object.");
			}
		}

		private void OnDrawGizmosSelected()
		{
			Gizmos.color = Color.cyan;
			Gizmos.DrawSphere(LeftHandPosition.position, 0.08f);
			Gizmos.DrawSphere(RightHandPosition.position, 0.08f);
		}
	}
}

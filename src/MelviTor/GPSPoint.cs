using UnityEngine;

namespace MelviTor
{
	public class GPSPoint : MonoBehaviour
	{
		public GPSPointType type;

		public float Dist = 50f;

		[SerializeField]
		private Transform player;

		public GPSManager gpsmanager;

		public GPSPoint NextPoint;

		public bool NextMe;

		public bool First;

		private void Start()
		{
			player = gpsmanager.PlayerIcon;
		}

		private void Update()
		{
		}

		/// <summary>
		/// The First marker is consumed on exit, because the player starts inside it. Other markers
		/// are consumed on entry. Consuming passes NextMe on and removes the marker from its
		/// route's list.
		/// </summary>
		private void OnTriggerEnter(Collider other)
		{
			if ((other.tag == "Player" || other.tag == "Horse") && !First)
			{
				if (NextPoint != null)
				{
					NextPoint.NextMe = true;
				}
				(type == GPSPointType.Mission ? gpsmanager.MissionPath : gpsmanager.PlayerPath).Remove(base.gameObject);
				Object.Destroy(base.gameObject);
			}
		}

		private void OnTriggerExit(Collider other)
		{
			if ((other.tag == "Player" || other.tag == "Horse") && First)
			{
				if (NextPoint != null)
				{
					NextPoint.NextMe = true;
				}
				(type == GPSPointType.Mission ? gpsmanager.MissionPath : gpsmanager.PlayerPath).Remove(base.gameObject);
				Object.Destroy(base.gameObject);
			}
		}
	}
}

/*
 * Marks the end of a route: when the player or horse enters, it ends its Manager's Mission or
 * Player route according to type, then destroys itself.
 */
using UnityEngine;

namespace MelviTor
{
	public class EndGPS : MonoBehaviour
	{
		public GPSPointType type;

		public GPSManager Manager;

		private void OnTriggerEnter(Collider other)
		{
			if (other.tag == "Player" || other.tag == "Horse")
			{
				switch (type)
				{
				case GPSPointType.Mission:
					Manager.EndPathMission();
					break;
				case GPSPointType.Player:
					Manager.EndPathPlayer();
					break;
				}
				Object.Destroy(base.gameObject);
			}
		}
	}
}

/*
 * Turns NavMesh paths into chains of minimap markers for two separate routes, one to a mission
 * target and one to a player-chosen target. Each Start call clears the route's old markers,
 * recalculates the path from the player and spawns linked segment markers plus a single end
 * marker. Markers drop out of MissionPath or PlayerPath as they are reached, and Update rebuilds
 * any active route whose list has emptied.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelviTor
{
	public class GPSManager : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake, so the last GPSManager to wake is the one other components reach through
		/// it.
		/// </summary>
		public static GPSManager instance;

		public Vector3 targetMission;

		public Vector3 targetPlayer;

		public GameObject targetMissionobj;

		public GameObject targetPlayerobj;

		private NavMeshPath pathMission;

		private NavMeshPath pathPlayer;

		public GameObject GPSPointMission;

		public GameObject GPSPointPlayer;

		public GameObject EndGPS;

		public Vector3 NowPlayerPos;

		public List<GameObject> MissionPath;

		public List<GameObject> PlayerPath;

		public Transform player;

		public Transform PlayerIcon;

		public bool HaveStartPathMission;

		public bool HaveStartPathPlayer;

		/// <summary>
		/// Keeps rebuilds from spawning a second end marker. These flags are reset only when their
		/// route ends.
		/// </summary>
		private bool OnceMission;

		private bool OncePlayer;

		private void Awake()
		{
			instance = this;
			pathMission = new NavMeshPath();
			pathPlayer = new NavMeshPath();
		}

		/// <summary>
		/// PlayerIcon is looked up by clone name until that icon is spawned. An active route whose
		/// markers have all been consumed is rebuilt from the player's current position.
		/// </summary>
		private void Update()
		{
			if (PlayerIcon == null)
			{
				GameObject icon = GameObject.Find("PlayerIcon(Clone)");
				if (icon != null)
				{
					PlayerIcon = icon.transform;
				}
			}
			if (HaveStartPathMission && MissionPath.Count == 0)
			{
				StartPathMission();
			}
			if (HaveStartPathPlayer && PlayerPath.Count == 0)
			{
				StartPathPlayer();
			}
		}

		public void NewPathMission(GameObject pos1)
		{
			targetMissionobj = pos1;
			Vector3 position = targetMissionobj.transform.position;
			// Only the horizontal position is kept here, at a fixed height of 2540. The path
			// itself is calculated to the object's actual position.
			targetMission = new Vector3(position.x, 2540f, position.z);
			StartPathMission();
		}

		public void StartPathMission()
		{
			if (targetMissionobj == null)
			{
				return;
			}
			HaveStartPathMission = true;
			ClearPathMission("1");
			// Area mask -1 allows every NavMesh area. When no path is found, the corners array is
			// empty, so neither the end marker nor any segment marker is created.
			NavMesh.CalculatePath(player.position, targetMissionobj.transform.position, -1, pathMission);
			if (!OnceMission && pathMission.corners.Length != 0)
			{
				GameObject endPoint = Object.Instantiate(EndGPS, pathMission.corners[pathMission.corners.Length - 1], Quaternion.identity) as GameObject;
				endPoint.GetComponent<EndGPS>().Manager = this;
				endPoint.GetComponent<EndGPS>().type = GPSPointType.Mission;
				OnceMission = true;
			}
			// There is one marker per segment. With 4 corners, markers sit on corners 0, 1 and 2,
			// each drawing a line to the next corner, and corner 3 gets only the end marker.
			// Markers and lines are flattened to height 2129.
			for (int i = 0; i < pathMission.corners.Length - 1; i++)
			{
				GameObject point = Object.Instantiate(GPSPointMission, pathMission.corners[i], Quaternion.identity) as GameObject;
				point.transform.position = new Vector3(point.transform.position.x, 2129f, point.transform.position.z);
				LineRenderer line = point.GetComponent<LineRenderer>();
				line.SetPosition(0, point.transform.position);
				line.SetPosition(1, new Vector3(pathMission.corners[i + 1].x, 2129f, pathMission.corners[i + 1].z));
				point.GetComponent<GPSPoint>().gpsmanager = this;
				point.GetComponent<GPSPoint>().type = GPSPointType.Mission;
				// The first marker is flagged First and NextMe, and each later one becomes the
				// NextPoint of the marker added before it. This sets the order in which reaching a
				// marker passes NextMe on.
				if (MissionPath.Count == 0)
				{
					point.GetComponent<GPSPoint>().First = true;
					point.GetComponent<GPSPoint>().NextMe = true;
					MissionPath.Add(point);
				}
				else
				{
					MissionPath[MissionPath.Count - 1].GetComponent<GPSPoint>().NextPoint = point.GetComponent<GPSPoint>();
					MissionPath.Add(point);
				}
			}
		}

		public void EndPathMission()
		{
			// Destroys the remaining markers. Nulling the target then makes StartPathMission
			// return early, so Update no longer rebuilds this route.
			ClearPathMission("1");
			HaveStartPathMission = false;
			targetMissionobj = null;
			OnceMission = false;
		}

		public void NewPathPlayer(GameObject pos)
		{
			NowPlayerPos = new Vector3(pos.transform.position.x, 2540f, pos.transform.position.z);
			HaveStartPathPlayer = true;
			targetPlayerobj = pos;
			StartPathPlayer();
		}

		/// <summary>
		/// Like the mission route, the player route is cleared before every recalculation.
		/// </summary>
		public void StartPathPlayer()
		{
			if (targetPlayerobj != null)
			{
				// ClearPathPlayer also resets HaveStartPathPlayer, so it must run before the flag
				// is set again. It also empties PlayerPath, which makes index i - 1 the marker
				// added in the previous iteration.
				ClearPathPlayer();
				HaveStartPathPlayer = true;
				NavMesh.CalculatePath(player.position, targetPlayerobj.transform.position, -1, pathPlayer);
				if (!OncePlayer && pathPlayer.corners.Length != 0)
				{
					GameObject endPoint = Object.Instantiate(EndGPS, pathPlayer.corners[pathPlayer.corners.Length - 1], Quaternion.identity) as GameObject;
					endPoint.GetComponent<EndGPS>().Manager = this;
					endPoint.GetComponent<EndGPS>().type = GPSPointType.Player;
					OncePlayer = true;
				}
				for (int i = 0; i < pathPlayer.corners.Length - 1; i++)
				{
					GameObject point = Object.Instantiate(GPSPointPlayer, pathPlayer.corners[i], Quaternion.identity) as GameObject;
					point.transform.position = new Vector3(point.transform.position.x, 2129f, point.transform.position.z);
					LineRenderer line = point.GetComponent<LineRenderer>();
					line.SetPosition(0, point.transform.position);
					line.SetPosition(1, new Vector3(pathPlayer.corners[i + 1].x, 2129f, pathPlayer.corners[i + 1].z));
					point.GetComponent<GPSPoint>().gpsmanager = this;
					point.GetComponent<GPSPoint>().type = GPSPointType.Player;
					if (PlayerPath.Count == 0)
					{
						point.GetComponent<GPSPoint>().First = true;
						point.GetComponent<GPSPoint>().NextMe = true;
						PlayerPath.Add(point);
					}
					else
					{
						PlayerPath[i - 1].GetComponent<GPSPoint>().NextPoint = point.GetComponent<GPSPoint>();
						PlayerPath.Add(point);
					}
				}
			}
		}

		public void EndPathPlayer()
		{
			HaveStartPathPlayer = false;
			ClearPathPlayer();
			OncePlayer = false;
		}

		private void ClearPathMission(string nam)
		{
			foreach (GameObject item in MissionPath)
			{
				Object.Destroy(item);
			}
			MissionPath.Clear();
		}

		public void ClearPathPlayer()
		{
			Debug.Log("Clera");
			foreach (GameObject item in PlayerPath)
			{
				Object.Destroy(item);
			}
			PlayerPath.Clear();
			HaveStartPathPlayer = false;
		}

		/// <summary>
		/// Recalculates both routes from the player's current position. A route without a target
		/// object is left as it is.
		/// </summary>
		public void UpdatePath()
		{
			StartPathMission();
			StartPathPlayer();
		}
	}
}

using UnityEngine;

namespace MelviTor
{
	public class MiniMapBtn : MonoBehaviour
	{
		public MiniMapItem _minimapitem;

		public TextMesh _text;

		public bool OnSelect;

		public bool NotPlayerPath;

		/// <summary>
		/// A tap toggles: a tap requests a route to the item, unless the player route already leads
		/// to it; then the tap clears the player route.
		/// </summary>
		private void OnMouseDown()
		{
			if (!NotPlayerPath)
			{
				Debug.Log("Tap");
				OnSelect = GPSManager.instance.HaveStartPathPlayer && GPSManager.instance.targetPlayerobj == _minimapitem.gameObject;
				if (!OnSelect)
				{
					_minimapitem.PlayerPath();
				}
				else
				{
					GPSManager.instance.ClearPathPlayer();
				}
				OnSelect = !OnSelect;
			}
		}
	}
}

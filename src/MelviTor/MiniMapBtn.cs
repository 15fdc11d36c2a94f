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
		/// A tap toggles per icon: the first tap requests a route to the item, the next clears the
		/// player route.
		/// </summary>
		private void OnMouseDown()
		{
			if (!NotPlayerPath)
			{
				Debug.Log("Tap");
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

/*
 * Places a minimap icon for this object. Show instantiates the Item prefab above the map plane,
 * links its MiniMapBtn back here and applies the sprite, colour and optional text, and Hide
 * destroys the icon. Update hides OnHorse icons while the player sits on a horse, shows them
 * otherwise, and keeps UpdatePosition icons over the object.
 */
using UnityEngine;

namespace MelviTor
{
	public class MiniMapItem : MonoBehaviour
	{
		public GameObject Item;

		public bool OnShow;

		public Sprite _Sprite;

		public Color _sprcolor;

		public string discription;

		[SerializeField]
		private GameObject instIcon;

		[SerializeField]
		private PedestrianManager _PedManager;

		[SerializeField]
		private bool City;

		[SerializeField]
		private bool AutoShow;

		[SerializeField]
		private bool UpdatePosition;

		[SerializeField]
		private bool UsingText;

		[SerializeField]
		private bool NotPlayerPath;

		[SerializeField]
		private bool OnHorse;

		private void Start()
		{
			if (AutoShow)
			{
				Show();
			}
		}

		private void Update()
		{
			if (OnShow && OnHorse && GameManager.OnSitHorse)
			{
				Hide();
			}
			if (OnHorse && !OnShow && !GameManager.OnSitHorse)
			{
				Show();
			}
			if (UpdatePosition && OnShow)
			{
				instIcon.transform.rotation = Quaternion.Euler(90f, base.transform.eulerAngles.y, 0f);
				instIcon.transform.position = new Vector3(base.transform.position.x, MiniMapManager.instance.mapUI.mapPlane.position.y + 5f, base.transform.position.z);
			}
		}

		public void Show()
		{
			// Does nothing while an icon exists, so repeated calls never create a second icon.
			if (instIcon != null)
			{
				return;
			}
			instIcon = Object.Instantiate(Item, Vector3.zero, Quaternion.identity) as GameObject;
			instIcon.GetComponent<MiniMapBtn>()._minimapitem = this;
			instIcon.transform.rotation = Quaternion.Euler(90f, base.transform.eulerAngles.y, 0f);
			// The icon lies flat (90 degrees about x) with this object's yaw, 5 units above the
			// map plane, at this object's x and z.
			instIcon.transform.position = new Vector3(base.transform.position.x, MiniMapManager.instance.mapUI.mapPlane.position.y + 5f, base.transform.position.z);
			instIcon.GetComponent<SpriteRenderer>().sprite = _Sprite;
			instIcon.GetComponent<SpriteRenderer>().color = _sprcolor;
			if (UsingText)
			{
				instIcon.GetComponent<MiniMapBtn>()._text.text = discription;
				instIcon.GetComponent<MiniMapBtn>()._text.gameObject.SetActive(true);
			}
			if (City && _PedManager != null)
			{
				_PedManager.CityHudObj.Add(instIcon);
			}
			OnShow = true;
		}

		public void Hide()
		{
			Object.Destroy(instIcon);
			OnShow = false;
			instIcon = null;
		}

		private void OnDisable()
		{
			Hide();
		}

		public void PlayerPath()
		{
			// NowPlayerPos is stored with y forced to 2540, so it equals this position only for an
			// object at that height. A match clears the player route instead of requesting a new
			// one.
			if (GPSManager.instance.NowPlayerPos != base.transform.position)
			{
				GPSManager.instance.NewPathPlayer(base.gameObject);
			}
			else
			{
				GPSManager.instance.ClearPathPlayer();
			}
		}
	}
}

/*
 * TObject.Type lists the kinds of pickable item. PickObject offers itself to any PlayerController
 * inside its trigger through CanPickup and SetPickObject, and withdraws the offer on exit. Items
 * not marked NotDestyroy despawn once they are 40 or more units from the player.
 */
using System;
using ControlFreak2;
using UnityEngine;

namespace MelviTor
{
	[Serializable]
	public class TObject
	{
		public enum Type
		{
			Key,
			Bandage,
			BulletBox,
			Weapon
		}
	}

	public class PickObject : MonoBehaviour
	{
		public TObject.Type Type;

		public PickPosition.Position PickPosition;

		public BulletType.Type BulletType;

		public string Name = string.Empty;

		public string Description = string.Empty;

		public Sprite Texture;

		private WeaponManager weaponmanager;

		public int Id;

		private Transform player;

		public int Quantity = 1;

		public bool ShowPickupMessage;

		public bool NotDestyroy;

		private PlayerController tpc;

		private void Start()
		{
			player = GameManager.instance.player.transform;
			weaponmanager = UnityEngine.Object.FindObjectOfType<WeaponManager>();
		}

		private void Update()
		{
			if (!NotDestyroy && Vector3.Distance(base.transform.position, player.position) >= 40f)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}

		private void OnTriggerStay(Collider other)
		{
			// Id indexes WeaponManager.OpenWeapons, so it must be within that array's range. A
			// weapon that is already unlocked is offered as a BulletBox from then on.
			if (Type == TObject.Type.Weapon && weaponmanager.OpenWeapons[Id])
			{
				Type = TObject.Type.BulletBox;
			}
			tpc = other.GetComponent<PlayerController>();
			if (tpc != null)
			{
				tpc.CanPickup = true;
				tpc.SetPickObject(this);
			}
		}

		private void OnTriggerExit(Collider other)
		{
			tpc = other.GetComponent<PlayerController>();
			if (tpc != null)
			{
				tpc.CanPickup = false;
				tpc.SetPickObject(null);
			}
		}
	}
}

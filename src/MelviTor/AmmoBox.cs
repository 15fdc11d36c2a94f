/*
 * Acts on each physics step that the player stays inside this trigger with E held. The Grenade
 * type calls AddAmmo(4, 5) and the Ammo type calls AddFullAmmo. Either type then calls
 * PlayerController.PickUPAmmo.
 */
using ControlFreak2;
using UnityEngine;

namespace MelviTor
{
	public class AmmoBox : MonoBehaviour
	{
		public AmmoAdd type;

		public WeaponManager _weaponmanger;

		public PlayerController _controller;

		[SerializeField]
		private bool destroy;

		public bool once;

		private void Awake()
		{
			_weaponmanger = Object.FindObjectOfType<WeaponManager>();
			_controller = Object.FindObjectOfType<PlayerController>();
		}

		private void OnTriggerStay(Collider other)
		{
			if (other.tag != "Player")
			{
				return;
			}
			if (_controller == null)
			{
				_controller = Object.FindObjectOfType<PlayerController>();
			}
			if (CF2Input.GetKey(KeyCode.E))
			{
				switch (type)
				{
				case AmmoAdd.Grenade:
					_weaponmanger.AddAmmo(4, 5);
					_controller.PickUPAmmo();
					break;
				case AmmoAdd.Ammo:
					_weaponmanger.AddFullAmmo();
					_controller.PickUPAmmo();
					break;
				}
				// Unless destroy is set, the box stays, so it hands out ammo again on every step
				// that E remains held.
				if (destroy)
				{
					Object.Destroy(base.gameObject);
				}
			}
		}

		private void OnTriggerExit(Collider other)
		{
			once = false;
		}
	}
}

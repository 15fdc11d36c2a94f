/*
 * Jump.Type lists the jump kinds. JumpObject shows the GameManager's jump-over button while the
 * player stays in its trigger and hides it on exit, and it does the same for every JumpType.
 */
using System;
using UnityEngine;

namespace MelviTor
{
	[Serializable]
	public class Jump
	{
		public enum Type
		{
			JumpOver,
			StepUp,
			JumpWall
		}
	}

	public class JumpObject : MonoBehaviour
	{
		private GameManager _gamemanager;

		public Jump.Type JumpType;

		private void Start()
		{
			_gamemanager = UnityEngine.Object.FindObjectOfType<GameManager>();
		}

		private void OnTriggerStay(Collider other)
		{
			if (other.tag == "Player")
			{
				// The activeSelf check skips SetActive on steps where the button is already shown.
				if (_gamemanager.jump_over_button.activeSelf)
				{
					return;
				}
				_gamemanager.jump_over_button.SetActive(true);
			}
		}

		private void OnTriggerExit(Collider other)
		{
			if (other.tag == "Player" && _gamemanager.jump_over_button.activeSelf)
			{
				_gamemanager.jump_over_button.SetActive(false);
			}
		}
	}
}

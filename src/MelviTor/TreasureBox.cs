/*
 * While the player is inside with E held, adds 25 to GameManager money and destroys the box.
 * Entering shows the "Use" notifier.
 */
using ControlFreak2;
using UnityEngine;

namespace MelviTor
{
	public class TreasureBox : MonoBehaviour
	{
		private void OnTriggerStay(Collider other)
		{
			if (other.tag == "Player" && CF2Input.GetKey(KeyCode.E))
			{
				GameManager.instance.Money += 25f;
				Object.Destroy(base.gameObject);
			}
		}

		private void OnTriggerEnter(Collider other)
		{
			if (other.tag == "Player")
			{
				NotifierManager.instance.SetNotifier("Use");
			}
		}
	}
}

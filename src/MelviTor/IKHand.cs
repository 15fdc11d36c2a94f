/*
 * Drives one animator IK goal toward the targer transform with the configured position and
 * rotation weights. IK is applied on every pass while a weapon is held (nowweaponid not 0) and for
 * one pass after a jump or reload ends. It is suppressed while JumpNow is set.
 */
using System.Collections;
using UnityEngine;

namespace MelviTor
{
	public class IKHand : MonoBehaviour
	{
		public int nowweaponid;

		public Animator anim;

		public AvatarIKGoal goal;

		private PlayerController _player;

		public Transform targer;

		[Range(0f, 1f)]
		public float positionWeight;

		[Range(0f, 1f)]
		public float rotationWeight;

		[HideInInspector]
		public bool set;

		[HideInInspector]
		public bool JumpNow;

		public bool setingsmode;

		public bool PickUP;

		[HideInInspector]
		public bool pickupobject;

		private void Start()
		{
			anim = GetComponent<Animator>();
			_player = GetComponent<PlayerController>();
		}

		private void Update()
		{
			if (nowweaponid != 0)
			{
				setingsmode = true;
			}
			else
			{
				setingsmode = false;
			}
		}

		private void OnAnimatorIK(int layerIndex)
		{
			if (!pickupobject)
			{
				// set is cleared once it has been applied, so it gives a single IK pass, while
				// setingsmode keeps IK on for every pass.
				if (targer != null && ((set && !JumpNow) || (setingsmode && !JumpNow) || (pickupobject && !JumpNow)))
				{
					anim.SetIKPosition(goal, targer.position);
					anim.SetIKRotation(goal, targer.rotation);
					anim.SetIKPositionWeight(goal, positionWeight);
					anim.SetIKRotationWeight(goal, rotationWeight);
					set = false;
					pickupobject = false;
				}
			}
		}

		public void JumpOver()
		{
			JumpNow = true;
			// Each call starts its own timer. For example, JumpOver at 0 s and Realod at 0.5 s
			// clear JumpNow at 1 s, not at 2.5 s.
			StartCoroutine(EndJumpOver());
		}

		public void Realod()
		{
			JumpNow = true;
			StartCoroutine(ReloadTime());
		}

		private IEnumerator EndJumpOver()
		{
			yield return new WaitForSeconds(1f);
			JumpNow = false;
			set = true;
		}

		private IEnumerator ReloadTime()
		{
			yield return new WaitForSeconds(2f);
			JumpNow = false;
			set = true;
		}
	}
}

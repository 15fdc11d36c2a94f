/*
 * A bomb site that the player arms by holding E inside its trigger until time reaches SetTime;
 * releasing E resets progress to zero. Arming stores this site as GameManager.ExplosionObj, and
 * both trigger checks refuse while one is stored, so only one site can be armed. The static
 * SettingTheBomb and BombInstalled events reach subscribers of every site. Boom plays the
 * explosion and takes 50 health from a player within 20 units.
 */
using System;
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;

namespace MelviTor
{
	public class SettingBomb : MonoBehaviour
	{
		public delegate void Bomb();

		[SerializeField]
		private GameObject tntObj;

		public float SetTime;

		public bool fore;

		private GameManager _manager;

		private NotifierManager _notifier;

		private bool once;

		private bool timeBomb;

		public GameObject fire;

		public float time;

		public AudioSource _audio;

		public Image timerImg;

		[SerializeField]
		private Animator anim;

		public static event Bomb OnExplosion;

		public static event Bomb SettingTheBomb;

		public static event Bomb BombInstalled;

		private void Awake()
		{
			_manager = UnityEngine.Object.FindObjectOfType<GameManager>();
			_notifier = UnityEngine.Object.FindObjectOfType<NotifierManager>();
		}

		private void OnTriggerEnter(Collider other)
		{
			if (_manager.ExplosionObj == null && !once && other.tag == "Player")
			{
				_notifier.SetNotifier("HelpBomb");
			}
		}

		private void OnTriggerStay(Collider other)
		{
			if (_manager.ExplosionObj != null || once || other.tag != "Player")
			{
				return;
			}
			if (CF2Input.GetKey(KeyCode.E))
			{
				timerImg.gameObject.SetActive(true);
				// The fill is taken before time grows, so it trails by one step; with SetTime 2,
				// the first step shows 0. Time.deltaTime inside a physics callback is the fixed
				// step, so progress advances per physics step while E is held.
				timerImg.fillAmount = time / SetTime;
				time += Time.deltaTime;
				if (SettingBomb.SettingTheBomb != null)
				{
					SettingBomb.SettingTheBomb();
				}
				if (time >= SetTime)
				{
					if (SettingBomb.BombInstalled != null)
					{
						SettingBomb.BombInstalled();
					}
					_manager.ExplosionObj = this;
					_manager.ExplosionBtn.SetActive(true);
					timerImg.gameObject.SetActive(false);
					_notifier.SetNotifier("HelpBomb1");
					if (tntObj != null)
					{
						tntObj.SetActive(true);
					}
					once = true;
				}
			}
			else
			{
				timerImg.gameObject.SetActive(false);
				time = 0f;
			}
		}

		public void Boom()
		{
			if (fore && fire != null)
			{
				fire.transform.parent = null;
			}
			_audio.Play();
			if (anim != null)
			{
				anim.enabled = true;
			}
			if (fire != null)
			{
				fire.SetActive(true);
			}
			if (Vector3.Distance(_manager.player.transform.position, base.transform.position) <= 20f)
			{
				_manager._PlayerController.Health -= 50f;
			}
		}
	}
}

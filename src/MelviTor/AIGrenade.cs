/*
 * Counts down one second after the grenade starts, then unparents its Fire child and shows it. It
 * deals 50 damage to a player on foot within 7 units, or to the player's horse within 7 units when
 * riding, and then destroys the grenade. Fire survives the destroy because it was unparented
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MelviTor {
    public class AIGrenade : MonoBehaviour {
        public GameObject Fire;
        // Use this for initialization
        void Start() {
            StartCoroutine(Timer());
        }

        IEnumerator Timer() {
            yield return new WaitForSeconds(1f);
            
            Fire.transform.parent = null;
            Fire.SetActive(true);
            if (!GameManager.OnSitHorse) {
                 if (Vector3.Distance(transform.position, GameManager.instance.player.transform.position) <= 7) {
                    GameManager.instance._PlayerController.ApplyDamage(50, 1, Vector3.zero, Vector3.zero, transform.position, false, string.Empty);
                 }
            } else {
                if (GameManager.NowHorse != null) {
                    if (Vector3.Distance(transform.position, GameManager.NowHorse.transform.position) <= 7) {
                        GameManager.NowHorse.GetComponent<HorseController>().Damage(50);
                    }
                }
            }
            
            Destroy(this.gameObject);
        }
    }
}

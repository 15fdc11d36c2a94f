/*
 * While the player is inside this trigger, pressing E swaps targetobj for objforscene and halves
 * the time scale. EndWigwan reverses the swap, restores full speed and requests an interstitial
 * ad, and both directions notify GameManager.
 */
namespace MelviTor
{
    using UnityEngine;

    public class Wigwam : MonoBehaviour
    {
        public GameObject objforscene;
        public GameObject targetobj;

        public void EndWigwan()
        {
            Time.timeScale = 1f;
            AdmobAd.Instance().LoadInterstitialAd();
            this.targetobj.SetActive(true);
            this.objforscene.SetActive(false);
            GameManager.instance.EndWigwam();
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.tag == "Player")
            {
                NotifierManager.instance.SetNotifier("Use");
            }
        }

        private void OnTriggerStay(Collider other)
        {
            // OnTriggerStay runs every physics step, so StartWigwam is called repeatedly for as
            // long as E is held inside the trigger.
            if ((other.tag == "Player") && ControlFreak2.CF2Input.GetKey(KeyCode.E))
            {
                this.StartWigwam();
            }
        }

        public void StartWigwam()
        {
            Time.timeScale = 0.5f;
            this.targetobj.SetActive(false);
            this.objforscene.SetActive(true);
            GameManager.instance.StartWigwam();
        }
    }
}

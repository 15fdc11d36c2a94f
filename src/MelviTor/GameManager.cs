using MelviTor.TrafficSystem;
using UnityEngine;
using UnityEngine.UI;

namespace MelviTor
{
    /// <summary>
    /// Scene-wide state: the player's flags, money, HUD objects and the bomb button.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager instance;
        public static bool OnSitHorse;
        public static bool OnDeadPlayer;
        public static bool OnCity;
        public static bool OnIntoBuilding;
        public static bool InMine;
        public static bool OnPlayerFall;
        public static bool OnWagon;
        public static GameObject NowHorse;
        public static GameObject NowWagon;

        public GameObject player;
        public PlayerController _PlayerController;
        public WagonDriver _wagonDriver;
        public float Money;
        public bool OnCar;
        public GameObject jump_over_button;
        public GameObject ExplosionBtn;
        public GameObject deadPanel;
        public GameObject PlayerCanvas;
        public GameObject carCanvas;
        public GameObject ragdoll;
        public SettingBomb ExplosionObj;
        public Image HorseHealth;

        private void Awake()
        {
            instance = this;
        }

        public void Deadplayer()
        {
            OnDeadPlayer = true;
        }

        /// <summary>
        /// Gives the player control back (true) or takes it away (false), camera included.
        /// </summary>
        public void ShopAction(bool on)
        {
            _PlayerController.CanControll = on;
            _PlayerController.PCamera.CanControll = on;
        }

        public void EnableHud(bool on)
        {
            PlayerCanvas.SetActive(on);
        }

        public void StartWigwam()
        {
            ShopAction(false);
            EnableHud(false);
        }

        public void EndWigwam()
        {
            ShopAction(true);
            EnableHud(true);
        }

        /// <summary>
        /// The ExplosionBtn button: detonates the planted bomb and hides the button.
        /// </summary>
        public void Explosion()
        {
            ExplosionObj.Boom();
            ExplosionObj = null;
            ExplosionBtn.SetActive(false);
        }
    }
}

/*
 * Each frame, refreshes the HUD's ammo text, weapon icon and health ring from the player's weapon
 * controller. It finds the player by scene search if no player is assigned, and draws nothing
 * until one exists.
 */
using UnityEngine;
using UnityEngine.UI;
using ControlFreak2;


namespace MelviTor
{
public class PlayerGUI : MonoBehaviour {
    public static PlayerGUI Instance;
    public PlayerController PController;
    public Text Bullets;
    public RawImage Weapon;
    public GameObject WeaponBG;
    public Texture[] WeaponBullets;

    [SerializeField]
    private Image HealthCircle;
    [SerializeField]
    private Texture fistspt;
    private WeaponController wp;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
    }

    public void Update()
    {
        // Searches the scene on every frame until a player appears. The early return leaves the
        // HUD untouched in the meantime.
        if (PController == null)
        {
            PController = FindObjectOfType<PlayerController>();
            if (PController == null)
            {
                return;
            }
        }

        // The weapon controller is cached on first use. Later frames read through this cached
        // reference.
        if (wp == null)
        {
            wp = PController.PWController;
        }

        if (PController.PWController.CurrentSelectedWeapon != null)
        {
            int BulletsLeft = wp.CurrentSelectedWeapon.BulletsLeft;
            // The second figure is reserve ammo, not including the loaded rounds. For example, 3
            // boxes of 30 give "12 / 90" with 12 loaded.
            int BulletsTotal = (wp.CurrentSelectedWeapon.BulletBoxCount * wp.CurrentSelectedWeapon.MaxBullets);
            
            Bullets.text = BulletsLeft.ToString() + " / " + BulletsTotal.ToString();

            if (wp.CurrentSelectedWeapon.BulletType == BulletType.Type.NoWeapon)
            {
                Bullets.enabled = false;
            }
            else
            {
                Bullets.enabled = true;
            }

            if (wp.CurrentSelectedWeapon.WeaponGUI != null)
            {
                Weapon.enabled = true;
                Weapon.texture = wp.CurrentSelectedWeapon.WeaponGUI;
            }
            else
            {
                // A weapon without a GUI texture also hides the ammo text, overriding the branch
                // above.
                Bullets.enabled = false;
                Weapon.enabled = false;
            }
        }
        else
        {
            Weapon.texture = fistspt;
            Weapon.enabled = false;
            Bullets.enabled = false;
        }

        float health = PController.Health;

        // Health is read on a 0–100 scale, so 75 fills three quarters of the ring. Unity clamps
        // fillAmount to 0..1.
        HealthCircle.fillAmount = (health / 100f);

        if (Bullets.enabled)
        {
            ShowBullets();
        }
    }

    /// <summary>
    /// Computes a clamped index into WeaponBullets from loaded plus reserve rounds. For example, 12
    /// + 30 × 3 = 102 with 10 textures gives 9; negatives give 0.
    /// </summary>
    private void ShowBullets()
    {
        if (WeaponBullets.Length > 0)
        {
            int BulletsTotal = PController.PWController.CurrentSelectedWeapon.BulletsLeft + (PController.PWController.CurrentSelectedWeapon.MaxBullets * PController.PWController.CurrentSelectedWeapon.BulletBoxCount);
            if (BulletsTotal >= WeaponBullets.Length)
                BulletsTotal = WeaponBullets.Length - 1;
            if (BulletsTotal < 0)
                BulletsTotal = 0;


        }
    }
}
}

/*
 * Runs the player's boarding, riding and leaving of a wagon as a stage machine advanced once per
 * frame. OnTriggerStay caches the wagon's parts and sets gettingOnCar when F is held at a wagon's
 * HandleTrigger collider. Update then calls GetinCar every frame until the exit stage clears that
 * flag. Most stages wait for the Animator's current clip to finish or for the transform to reach a
 * target before moving on. Riding parents the player to the seat and hands camera, UI and vehicle
 * status to the wagon, and the exit stage hands them back.
 */
namespace MelviTor.TrafficSystem
{
    using System;
    using UnityEngine;
    
    public class WagonDriver : MonoBehaviour
    {
        /// <summary>
        /// Mirrors GameManager.OnCar: it is set every frame of the inWagon stage and cleared in
        /// SetIDle.
        /// </summary>
        public bool OnCar;
        public CharacterComponentsWagon characterComponents;
        private GameManager _manager;
        public PlayerWagonStatus playerWagonStatus;
        private PlayerController _controller;
        /// <summary>
        /// Gates Update, so GetinCar runs only while this is true. It is set on boarding and
        /// cleared only after the exit clip ends.
        /// </summary>
        private bool gettingOnCar;
        public GameObject NowWagon;
        private Animator m_Animator;
        private Vector3 seatOffset;
        private WagonComponents _WagonComponents;
        private AIVehicle m_AIVehicle;
        private WagonControl m_VehicleControl;
        /// <summary>
        /// The HandleTrigger collider's transform. The player walks to it when boarding and
        /// leaving, and the vehicle camera follows the root of its hierarchy.
        /// </summary>
        private Transform handleTrigger;
        private Transform sitPoint;

        private void Awake()
        {
            this._manager = FindObjectOfType<GameManager>();
            this._controller = GetComponent<PlayerController>();
        }

        /// <summary>
        /// A kinematic Rigidbody is not moved by gravity or collisions, so while the player is
        /// parented to the seat, physics does not undo the transform moves that GetinCar makes.
        /// </summary>
        public void ComponentsStatus(bool active)
        {
            this.characterComponents._wp.enabled = active;
            this.characterComponents._playerController.enabled = active;
            this.characterComponents._aim.enabled = active;
            this.characterComponents.myNavMeshObstacle.enabled = active;
            this.characterComponents.myRigidbody.isKinematic = !active;
            this.characterComponents.myCollider.enabled = active;
        }

        /// <summary>
        /// Each stage advances by adding one to the enum value instead of naming the next stage, so
        /// the flow follows the enum's declared order. Each Animator step sets CarStatus and
        /// CarState to the same number (1, 3 or 5). Most steps also rewind the state to time 0, so
        /// the next normalizedTime &gt;= 1 check waits for a full pass of the new clip.
        /// </summary>
        public void GetinCar()
        {
            switch (this.playerWagonStatus)
            {
                case PlayerWagonStatus.Idle:
                {
                    // Parenting first makes the later localRotation and localPosition writes
                    // relative to the seat. The move is capped at 3 units/s: at 60 fps that is
                    // 0.05 units per frame, so a player 1.5 units from the handle arrives in about
                    // 30 frames.
                    base.transform.parent = this._WagonComponents.sitPoint.transform;
                    this.ComponentsStatus(false);
                    base.transform.position = Vector3.MoveTowards(base.transform.position, handleTrigger.position, Time.deltaTime * 3f);
                    base.transform.rotation = Quaternion.RotateTowards(base.transform.rotation, handleTrigger.rotation, Time.deltaTime * 250f);
                    // MoveTowards and RotateTowards return the target exactly once it is within
                    // one step, so this check does become true and starts the DriveWagon clip.
                    if ((base.transform.position == handleTrigger.position) && (base.transform.rotation == handleTrigger.rotation))
                    {
                        this.m_Animator.ForceStateNormalizedTime(0f);
                        this.m_Animator.SetFloat("CarStatus", 1f);
                        this.m_Animator.SetInteger("CarState", 1);
                        this.m_Animator.SetBool("WagonDriver", true);
                        this.m_Animator.Play("DriveWagon", 0);
                        this.playerWagonStatus += 1;
                    }
                    break;
                }
                case PlayerWagonStatus.inWagon:
                {
                    this._manager.OnCar = true;
                    this.OnCar = true;
                    this._WagonComponents.driving = false;
                    // normalizedTime >= 1 means the current state has played through once. The
                    // Animator then moves to state 3 and the stage ends.
                    if (this.m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
                    {
                        this.m_Animator.SetFloat("CarStatus", 3f);
                        this.m_Animator.SetInteger("CarState", 3);
                        this.m_Animator.ForceStateNormalizedTime(0f);
                        this.playerWagonStatus += 1;
                        break;
                    }
                    // Past 30% of the clip the player slides toward the seat. Before that point,
                    // only the local rotation is turned toward the seat's orientation, at 500
                    // deg/s.
                    if (this.m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.3f)
                    {
                        base.transform.position = Vector3.MoveTowards(base.transform.position, this.sitPoint.position, Time.deltaTime * 3f);
                        base.transform.rotation = Quaternion.RotateTowards(base.transform.rotation, this.sitPoint.rotation, Time.deltaTime * 250f);
                        break;
                    }
                    base.transform.localRotation = Quaternion.RotateTowards(base.transform.localRotation, Quaternion.identity, Time.deltaTime * 500f);
                    break;
                }
                case PlayerWagonStatus.Sit:
                {
                    base.transform.position = Vector3.MoveTowards(base.transform.position, this.sitPoint.position, Time.deltaTime * 3f);
                    base.transform.rotation = Quaternion.RotateTowards(base.transform.rotation, this.sitPoint.rotation, Time.deltaTime * 250f);
                    // These camera, canvas and vehicle-status writes repeat every frame of the
                    // ride. The vehicle camera takes the wagon's own view settings.
                    TransportManager.manager.playerCamera.enabled = false;
                    TransportManager.manager.vehicleCamera.cameraSwitchView = this._WagonComponents.cameraViewSetting.cameraViews;
                    TransportManager.manager.vehicleCamera.distance = this._WagonComponents.cameraViewSetting.distance;
                    TransportManager.manager.vehicleCamera.height = this._WagonComponents.cameraViewSetting.height;
                    TransportManager.manager.vehicleCamera.Angle = this._WagonComponents.cameraViewSetting.Angle;
                    TransportManager.manager.vehicleCamera.target = this.handleTrigger.root.transform;
                    TransportManager.manager.vehicleCamera.enabled = true;
                    this._manager.PlayerCanvas.SetActive(false);
                    this._manager.carCanvas.SetActive(true);
                    this.m_AIVehicle.vehicleStatus = VehicleStatus.Player;
                    // Leaving needs the seated clip to have finished and F to be held. The wagon
                    // is marked EmptyOn, and the next frame runs OutWagon.
                    if ((this.m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f) && ControlFreak2.CF2Input.GetKey(KeyCode.F))
                    {
                        this.m_Animator.SetFloat("CarStatus", 5f);
                        this.m_Animator.SetInteger("CarState", 5);
                        this.m_Animator.ForceStateNormalizedTime(0f);
                        this.m_AIVehicle.vehicleStatus = VehicleStatus.EmptyOn;
                        this.playerWagonStatus += 1;
                    }
                    // Pins the player to seatOffset, zero at the start of every ride,
                    // which is the parent's origin.
                    if (base.transform.localPosition != this.seatOffset)
                    {
                        base.transform.localPosition = this.seatOffset;
                    }
                    break;
                }
                case PlayerWagonStatus.OutWagon:
                {
                    // Lasts a single frame: it sets the exit parameters and advances without
                    // rewinding the clip.
                    this.m_Animator.SetFloat("CarStatus", 5f);
                    this.m_Animator.SetInteger("CarState", 5);
                    this.playerWagonStatus += 1;
                    break;
                }
                // The player steps toward the handle while the clip plays; the restore steps below
                // run once it has finished. Clearing gettingOnCar then stops further GetinCar
                // calls.
                case PlayerWagonStatus.SetIDle:
                {
                    this._manager.OnCar = false;
                    this.OnCar = false;
                    if (this.m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
                    {
                        this.m_Animator.SetFloat("CarStatus", 5f);
                        this.m_Animator.SetInteger("CarState", 5);
                        this.m_Animator.ForceStateNormalizedTime(0f);
                        // This advance is overwritten below, where the stage is set back to Idle.
                        this.playerWagonStatus += 1;
                    }
                    else if (this.m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.3f)
                    {
                        base.transform.position = Vector3.MoveTowards(base.transform.position, handleTrigger.position, Time.deltaTime * 3f);
                        base.transform.rotation = Quaternion.RotateTowards(base.transform.rotation, handleTrigger.rotation, Time.deltaTime * 250f);
                        this.seatOffset = base.transform.position;
                        break;
                    }
                    else
                    {
                        break;
                    }
                    this._manager.carCanvas.SetActive(false);
                    this._manager.PlayerCanvas.SetActive(true);
                    TransportManager.manager.playerCamera.enabled = true;
                    TransportManager.manager.vehicleCamera.enabled = false;
                    this.gettingOnCar = false;
                    // Unparenting before the scale and euler angles are written makes those values
                    // world-space. Keeping only yaw leaves the player upright whatever the seat's
                    // tilt was.
                    base.transform.parent = null;
                    this.ComponentsStatus(true);
                    base.transform.eulerAngles = new Vector3(0f, base.transform.eulerAngles.y, 0f);
                    this.m_Animator.SetBool("WagonDriver", false);
                    // GPS tracking is pointed back at the player's transform, and both paths
                    // restart after the ride.
                    GPSManager.instance.player = GameManager.instance.player.transform;
                    GPSManager.instance.StartPathMission();
                    GPSManager.instance.StartPathPlayer();
                    this.playerWagonStatus = PlayerWagonStatus.Idle;
                    // The next ride pins the player to the seat's origin again.
                    this.seatOffset = Vector3.zero;
                    base.gameObject.transform.localScale = new Vector3(90f, 90f, 90f);
                    GameManager.OnWagon = false;
                    break;
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
        }

        private void OnTriggerStay(Collider other)
        {
            // Each physics step that passes these checks resets the stage to Idle and caches the
            // wagon again.
            if (other.CompareTag("HandleTrigger") && ControlFreak2.CF2Input.GetKey(KeyCode.F) && other.transform.root.GetComponent<WagonComponents>())
            {
                this.playerWagonStatus = PlayerWagonStatus.Idle;
                this._controller.PWController.DeactivateAllWeapons();
                // The wagon is the collider's root object, and WagonComponents, AIVehicle and
                // WagonControl are all read from that root.
                GameManager.NowWagon = other.transform.root.gameObject;
                this._WagonComponents = other.transform.root.GetComponent<WagonComponents>();
                this.m_AIVehicle = other.transform.root.GetComponent<AIVehicle>();
                this.m_VehicleControl = other.transform.root.GetComponent<WagonControl>();
                this.handleTrigger = other.transform;
                this.sitPoint = this._WagonComponents.sitPoint;
                GameManager.OnWagon = true;
                this.gettingOnCar = true;
            }
        }

        private void Start()
        {
            this.m_Animator = base.GetComponent<Animator>();
        }

        private void Update()
        {
            if (this.gettingOnCar)
            {
                this.GetinCar();
            }
        }

        /// <summary>
        /// Inspector-assigned player parts that ComponentsStatus switches on and off together.
        /// </summary>
        [Serializable]
        public class CharacterComponentsWagon
        {
            public Rigidbody myRigidbody;
            public Collider myCollider;
            public NavMeshObstacle myNavMeshObstacle;
            public PlayerController _playerController;
            public WeaponController _wp;
            public AimController _aim;
        }
    }
}

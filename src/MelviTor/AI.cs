/*
 * Drives one non-player fighter through a state machine built in Awake, whose per-state methods
 * (named like Attack_Enter, Attack_Update, Attack_Exit) pick targets, steer the NavMeshAgent, aim,
 * fight in melee and switch states. Targets come from the shared good and bad lists in
 * TeamManager, which Start fills by team. Guard points, the _allAI list and the grenade count live
 * in AIManager, which the fighter joins in OnEnable and leaves in OnDisable. Update, FixedUpdate
 * and the trigger callback run in every state, and FixedUpdate turns EnemyShoot on or off with a
 * forward ray while Attack is set. Coroutines play a knock-down, throw a grenade or unseat the
 * player from a horse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AxlPlay;
using MelviTor.TrafficSystem;

namespace MelviTor {
    public class AI : MonoBehaviour {
        public enum States { Idle, getCover, goToCover, inCover, Wander, Attack, FindTarget, Pursue, ArrivedEvent, Melee }
        //---------------
        //--Public Val--
        //---------------
        private AIManager _aimanager;
        private PlayerController _pc;
        public GameObject WeaponGM;
        public GameObject GrenadePrefab;
        public States NowState;
        private EnemyHealth _health;

        public AITeam team;
        public IdleState BehType;
        /// <summary>
        /// Guard point this fighter has claimed by setting its busy flag. While it is set, Pursue
        /// heads for it and SetDestination goes to it instead of its argument.
        /// </summary>
        public AIPos pos;

        /// <summary>
        /// After each SearchTarget call these point at the same list objects as TeamManager's.
        /// </summary>
        public List<GameObject> GoodBoy;
        public List<GameObject> BadBoy;
        public LayerMask layerMask;
        private HorseController _horse;

        public float wanderDistance = 20;
        public float wanderRate = 2f;

        public float SeeDistance = 20f;
        public float ShootDistance = 10f;
        [Tooltip("How far to predict the distance ahead of the target. Lower values indicate less distance should be predicated")]
        public float targetDistPrediction = 20f;
        [Tooltip("Multiplier for predicting the look ahead distance")]
        public float targetDistPredictionMult = 20f;
        [Tooltip("The agent has arrived when they are less than the specified distance")]
        public float arrivedDistance = 1f;
        [Tooltip("The Agent speed.")]
        public float AgentSpeed = 3.5f;

        private UnityEngine.NavMeshAgent nav;
        [HideInInspector]
        public Animator anim;
        /// <summary>
        /// Awake sets this to 25, and RotateTowards multiplies it by the frame time, so at 60 fps
        /// each step covers about 25/60, or 42%, of the remaining turn.
        /// </summary>
        private float rotationSpeed = 0;
        private GameObject node = null;
        private GameObject playerobj;
        public GameObject target;
        public GameObject handposleft;
        public GameObject handposright;
        private EnemyShoot _shoot;
        /// <summary>
        /// Gates FixedUpdate's raycast shooting. The Attack state raises it, and Attack_Exit,
        /// Wander, Melee, a knock-down, a grenade throw or a blocked ray clear it.
        /// </summary>
        public bool Attack;
        /// <summary>
        /// Set when a fast horse or wagon hits the fighter. Most state methods return early while
        /// it is set, and FallAnim clears it after 13 seconds.
        /// </summary>
        public bool Onfall;
        public bool IkSetup;

        private bool SeePlayer = false;
        /// <summary>
        /// Stops OnEnable from registering twice; OnDisable clears it so the next enable registers
        /// again.
        /// </summary>
        private bool OnceAddAIForList;
        public bool inCover;
        public bool isEngaged;
        public bool haveTarget;

        /// <summary>
        /// FixedUpdate sends the agent here when something other than target blocks its forward
        /// ray.
        /// </summary>
        [HideInInspector]
        public Vector3 destination;
        /// <summary>
        /// Shared state: Pursue_Enter stores its first destination here, and PredictTarget reads it
        /// as the target's previous position and then overwrites it.
        /// </summary>
        private Vector3 targetPosition;

        public bool PlayerTarget;
        public bool HorseTarget;
        /// <summary>
        /// Set by a grenade throw; OnDisable then skips decrementing AIManager's GrenadeCount.
        /// </summary>
        public bool UseGrenade;
        /// <summary>
        /// True for the one second of a throw; Attack_Enter and Attack_Update return early while it
        /// is set.
        /// </summary>
        public bool NowGrenade;
        private bool OnceCoroutine;
        /// <summary>
        /// Limits AIHorseBrain to one start per mounted spell. It is set when the coroutine starts
        /// and cleared once Attack_Update sees the player off the horse.
        /// </summary>
        private bool OnceHorseBrain;

        public StateMachine<States> fsm;

        //---------------
        //--Say Subject--
        //---------------
        public AudioClip[] Say;
        private AudioSource _source;

        // Use this for initialization
        void Start() {
            _source = GetComponent<AudioSource>();
            playerobj = GameManager.instance.player;
            switch (team) {
                case AITeam.good:
                    TeamManager.current.GoodBoy.Add(this.gameObject);
                    break;
                case AITeam.bad:
                    TeamManager.current.BadBoy.Add(this.gameObject);
                    break;
            }
        }

        // Use this for initialization
        void Awake() {
            rotationSpeed = 25;
            _shoot = GetComponentInChildren<EnemyShoot>();
            nav = GetComponent<UnityEngine.NavMeshAgent>();
            anim = GetComponent<Animator>();
            _shoot.BaseAI = this;
            _health = GetComponent<EnemyHealth>();
            fsm = StateMachine<States>.Initialize(this, States.Idle);
            _aimanager = FindObjectOfType<AIManager>();
        }
        
        /// <summary>
        /// Without a target, a Wander-type fighter searches, and the fighter drops its run pose and
        /// stops shooting. Either way, the frame ends with a change to inCover, whose entry
        /// searches again.
        /// </summary>
        void Idle_Update() {
            if (target == null) {
                if (BehType == IdleState.Wander) {
                    SearchTarget();
                }
                anim.SetBool("Run", false);
                if (_shoot.shooting) {
                    _shoot.shooting = false;
                }
            } else {
                fsm.ChangeState(States.inCover);
            }

            fsm.ChangeState(States.inCover);
        }
        /// <summary>
        /// While IkSetup is false, pins both hands to handposleft and handposright at full position
        /// and rotation weight. Setting IkSetup releases them to the animation.
        /// </summary>
        void OnAnimatorIK(int layerIndex) {
            if (!IkSetup) {
                anim.SetIKPosition(AvatarIKGoal.LeftHand, handposleft.transform.position);
                anim.SetIKRotation(AvatarIKGoal.LeftHand, handposleft.transform.rotation);
                anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
                anim.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1);

                anim.SetIKPosition(AvatarIKGoal.RightHand, handposright.transform.position);
                anim.SetIKRotation(AvatarIKGoal.RightHand, handposright.transform.rotation);
                anim.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
                anim.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);
            }
        }

        /// <summary>
        /// Beyond 150 units from the player, the fighter adds itself to AIManager's DeactiveAI list
        /// and deactivates. Deactivating fires OnDisable, which frees its guard point.
        /// </summary>
        void Update() {
            if (Vector3.Distance(playerobj.transform.position, transform.position) >= 150) {
                AIManager.instance.DeactiveAI.Add(this.gameObject);
                this.gameObject.SetActive(false);
            }
            // ArrivedEvent is a pass-through state: the fighter goes back to Wander or Idle
            // according to BehType.
            if (fsm.State == States.ArrivedEvent) {
                switch (BehType) {
                    case IdleState.Wander:
                        fsm.ChangeState(States.Wander);
                        break;
                    case IdleState.idle:
                        fsm.ChangeState(States.Idle);
                        break;
                }
            }
        }

        /// <summary>
        /// Distance is measured to the claimed guard point, or to the player if none is claimed,
        /// not to target. With the defaults ShootDistance 10 and SeeDistance 20, 30 units takes the
        /// first branch and 5 units takes the third, so both end in Attack. Idle is reached only
        /// above 15 units and below both limits. With no target found, SearchTarget has already
        /// switched state.
        /// </summary>
        void inCover_Enter() {
            SearchTarget();
            if (target != null) {
                float dis = 0;

                if (pos != null) {
                    dis = Vector3.Distance(transform.position, pos.transform.position);
                } else {
                    dis = Vector3.Distance(transform.position, GameManager.instance.player.transform.position);
                }

                if (dis >= ShootDistance) {
                    fsm.ChangeState(States.Attack);
                } else if (dis >= SeeDistance) {
                    if (dis <= ShootDistance) {
                        fsm.ChangeState(States.Attack);
                    } else {
                        fsm.ChangeState(States.Pursue);
                    }
                } else if (dis <= 15) {
                    fsm.ChangeState(States.Attack);
                } else {
                    fsm.ChangeState(States.Idle);
                }
            }
        }

        /// <summary>
        /// Claims the first AIPos in posAI whose busy flag is clear and marks it busy so other
        /// fighters skip it, then targets that point. If pos is still null, it targets the player.
        /// None of this happens while the player rides.
        /// </summary>
        void Wander_Enter() {
            if (Onfall) {
                return;
            }
             
            if (!GameManager.OnSitHorse) {
                foreach (AIPos aip in _aimanager.posAI) {
                    if (!aip.busy) {
                        pos = aip;
                        aip.busy = true;
                        break;
                    }
                }
                if (pos != null) {
                    target = pos.gameObject;
                } else {
                    target = GameManager.instance.player;
                }
            }
            anim.SetBool("Run", true);
        }

        /// <summary>
        /// On each arrival the fighter picks a new wander point, or the guard point (see
        /// SetDestination). Because Wander_Enter can make the guard point itself the target, coming
        /// within SeeDistance of that point also starts Attack.
        /// </summary>
        void Wander_Update() {
            if (Onfall) {
                return;
            }
            Attack = false;
            anim.SetBool("Run", true);

            Debug.Log("Wander_Update");
            if (HasArrived()) {
                SetDestination(Target());
            }
            if (target != null) {
                if (Vector3.Distance(transform.position, target.transform.position) <= SeeDistance) {
                    fsm.ChangeState(States.Attack);
                }
            } else {
                SearchTarget();
            }
        }

        /// <summary>
        /// Caches the scene's HorseController for Attack_Update. The shout, crouch and Attack flag
        /// are skipped during a throw. target must be set here, since its tag is read.
        /// </summary>
        void Attack_Enter() {
            _horse = FindObjectOfType<HorseController>();
            if (NowGrenade) {
                return;
            }
            if (!_source.isPlaying) {
                int rand = UnityEngine.Random.Range(0, Say.Length);
                _source.clip = Say[rand];
                _source.Play();
            }
            anim.SetBool("Crouch", true);
            Attack = true;

            if (target.tag == "Player") {
                PlayerTarget = true;
            }
        }

        void Attack_Update() {
            if (NowGrenade) {
                return;
            }
            
            if (target != null) {
                // Only the horse this fighter attacks, within ShootDistance, is hurt.
                if (_horse != null && target == _horse.gameObject && Vector3.Distance(transform.position, target.transform.position) <= ShootDistance) {
                    // Applied once per frame while the condition holds, for example 600 points per
                    // second at 60 fps.
                    _horse.GetComponent<HorseController>().Damage(10);
                }

                // Within 10 units of a player on a wagon, the driver idles, the wagon switches
                // off, and the player is moved to its PlayerFall point with FallHourse set.
                if (GameManager.OnWagon && Vector3.Distance(transform.position, target.transform.position) <= 10) {
                    GameManager.instance._wagonDriver.playerWagonStatus = PlayerWagonStatus.SetIDle;
                    GameManager.NowWagon.GetComponent<AIVehicle>().vehicleStatus = VehicleStatus.EmptyOff;
                    GameManager.instance.player.transform.position = GameManager.NowWagon.GetComponent<WagonComponents>().PlayerFall.position;
                    GameManager.instance._PlayerController.FallHourse = true;
                }
                // The rest of this method still runs after the change to Melee.
                if (Vector3.Distance(transform.position, target.transform.position) <= 2) {
                    fsm.ChangeState(States.Melee);
                }

                // Pursue_Enter resumes the stopped agent.
                if (HasArrived()) {
                    nav.Stop();
                    anim.SetBool("Run", false);
                }

                // A standing fighter renews Attack each frame. A knocked-down one stops and starts
                // FallAnim once instead.
                if (!Onfall) {
                    Attack = true;
                    // Once the player is dead, a player target is dropped, so target may be null
                    // below.
                    if (PlayerTarget && GameManager.OnDeadPlayer) {
                        target = null;
                    }
                    // With the player mounted, the horse brain starts once, and a missing target
                    // falls back to GameManager.NowHorse.
                    if (GameManager.OnSitHorse) {
                        if (!OnceHorseBrain) {
                            StartCoroutine(AIHorseBrain());
                            OnceHorseBrain = true;
                        }
                        if (target == null) {
                            target = GameManager.NowHorse;
                        }
                        // Inside ShootDistance with the player alive, the fighter keeps turning to
                        // face the target and drops it for FindTarget if it has gone inactive.
                        // Otherwise it chases in Pursue.
                        if (Vector3.Distance(transform.position, target.transform.position) <= ShootDistance && !GameManager.OnDeadPlayer) {
                            RotateTowards(target.transform);
                            if (!target.activeInHierarchy) {
                                target = null;
                                fsm.ChangeState(States.FindTarget);
                            }
                        } else {
                            fsm.ChangeState(States.Pursue);
                        }
                    } else {
                        if (target != null) {
                            if (OnceHorseBrain) {
                                OnceHorseBrain = false;
                            }
                            if (Vector3.Distance(transform.position, target.transform.position) <= ShootDistance && !GameManager.OnDeadPlayer) {
                                RotateTowards(target.transform);
                                if (!target.activeInHierarchy) {
                                    target = null;
                                    fsm.ChangeState(States.FindTarget);
                                }
                            } else {
                                fsm.ChangeState(States.Pursue);
                            }
                        }
                    }
                } else {
                    // OnceCoroutine keeps FallAnim from restarting every frame until the coroutine
                    // clears it.
                    if (!OnceCoroutine) {
                        Attack = false;
                        StartCoroutine(FallAnim());
                        OnceCoroutine = true;
                        nav.Stop();
                    }
                }

            } else {
                // SearchTarget either finds a rival or sends the fighter back to Wander or Idle.
                SearchTarget();
            }
        }

        /// <summary>
        /// Stops FixedUpdate's raycast check once the fighter leaves Attack.
        /// </summary>
        void Attack_Exit() {
            Attack = false;
        }

        /// <summary>
        /// Null for a non-player target; Melee_Update checks it before dealing damage.
        /// </summary>
        void Melee_Enter() {
            _pc = target.GetComponent<PlayerController>();
        }

        /// <summary>
        /// Sets the Melee animator flag once and faces the target. It returns to Attack beyond 2
        /// units, the same limit Attack_Update uses to enter melee.
        /// </summary>
        void Melee_Update() {
            Attack = false;
            if (!anim.GetBool("Melee")) {
                anim.SetBool("Melee", true);
            }
            RotateTowards(target.transform);
            if (Vector3.Distance(transform.position, target.transform.position) > 2) {
                fsm.ChangeState(States.Attack);
            }

            // Only a player target takes the blows; a guard point or a rival has no PlayerController.
            if (_pc != null) {
                _pc.ApplyDamage(0.1f, 3, Vector3.zero, Vector3.zero, transform.position, false, string.Empty);
            }
        }

        /// <summary>
        /// Clears the flag so the next melee sets it again.
        /// </summary>
        void Melee_Exit() {
            anim.SetBool("Melee", false);
        }

        /// <summary>
        /// Entered when the attack target goes inactive. It routes to goToCover unless inCover is
        /// set, in which case wandering resumes. A knocked-down fighter stays put.
        /// </summary>
        void FindTarget_Enter() {
            if (Onfall) {
                return;
            }
            if (!inCover) {
                fsm.ChangeState(States.goToCover);
            } else {
                fsm.ChangeState(States.Wander);
            }
        }

        /// <summary>
        /// True once no path is being computed and the remaining distance is within
        /// stoppingDistance plus a small float tolerance. For example, with stoppingDistance 0.5,
        /// 0.5008 still counts as arrived.
        /// </summary>
        private bool HasArrived() {
            return !nav.pathPending && nav.remainingDistance <= nav.stoppingDistance + 0.001f;
        }

        /// <summary>
        /// Turns by a share of the remaining angle each frame instead of snapping, and does nothing
        /// while knocked down.
        /// </summary>
        void RotateTowards(Transform target) {
            if (Onfall) {
                return;
            }
            Vector3 direction = (target.position - transform.position).normalized;
            Quaternion lookRotation = Quaternion.LookRotation(direction);
            transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * rotationSpeed);
        }

        /// <summary>
        /// Adds a random offset of up to wanderRate to the forward direction, normalizes the sum
        /// and scales it to wanderDistance. For example, forward (0,0,1) plus offset (1,0,0) gives
        /// direction (0.71,0,0.71), a point about 14 units ahead and 14 to the side. With
        /// wanderRate 2, the offset can outweigh forward and put the point behind the fighter.
        /// </summary>
        Vector3 Target() {
            Vector3 randomDirection = transform.forward + Random.insideUnitSphere * wanderRate;
            return transform.position + randomDirection.normalized * wanderDistance;
        }

        /// <summary>
        /// With a claimed guard point, the argument is ignored and the guard point is the goal. If
        /// the agent's destination already equals the goal, it returns true without a new path
        /// request. Otherwise it returns the result of NavMeshAgent.SetDestination.
        /// </summary>
        bool SetDestination(Vector3 target) {
            if (pos == null) {
                if (nav.destination == target) {
                    return true;
                }
            } else if (nav.destination == pos.gameObject.transform.position) {
                return true;
            }

            if (nav.SetDestination(pos == null ? target : pos.gameObject.transform.position)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stands the fighter up, resumes the agent after any Stop, and heads for the guard point
        /// or, without one, the player.
        /// </summary>
        void Pursue_Enter() {
            if (Onfall) {
                return;
            }
            anim.SetBool("Crouch", false);
            anim.SetBool("Run", true);
            nav.Resume();
            if (pos != null) {
                targetPosition = pos.gameObject.transform.position;
            } else {
                targetPosition = GameManager.instance.player.transform.position;
            }
            nav.SetDestination(targetPosition);
        }

        void Pursue_Update() {
            if (Onfall) {
                return;
            }
            anim.SetBool("Run", true);
            if (target == null) {
                SearchTarget();
                // With no rival found, SearchTarget has already sent the fighter back to Wander or Idle.
                if (target == null) {
                    return;
                }
            }
            // Chasing continues while the target is within SeeDistance or the player is alive, so
            // only a dead player together with a distant target sends the fighter to Idle.
            if (Vector3.Distance(transform.position, target.transform.position) <= SeeDistance || !GameManager.OnDeadPlayer) {
                if (HasArrived()) {
                    fsm.ChangeState(States.ArrivedEvent);
                }
                RotateTowards(target.transform);
                SetDestination(target.transform.position);
            } else {
                Debug.Log("Purs4");
                fsm.ChangeState(States.Idle);
            }
            if (Vector3.Distance(transform.position, target.transform.position) <= ShootDistance) {
                fsm.ChangeState(States.Attack);
            }
        }

        /// <summary>
        /// Halts the agent so the pass-through to Wander or Idle starts from a standstill.
        /// </summary>
        void ArrivedEvent_Enter() {
            nav.Stop();
        }

        /// <summary>
        /// With the defaults (20, 20), take a target 30 units away and an agent speed of 1. Since 1
        /// ≤ 30/20, predictDist is 20, and if the target moved 0.1 units since the last call, the
        /// returned point lies 2 units beyond it. At speed 3, predictDist is 30/3 × 20 = 200. A
        /// stopped agent always takes the first branch, so the division never sees zero speed.
        /// </summary>
        private Vector3 PredictTarget() {
            float dist = (target.transform.position - transform.position).magnitude;
            float speed = nav.velocity.magnitude;
            float predictDist = 0;
            if (speed <= dist / targetDistPrediction) {
                predictDist = targetDistPrediction;
            } else {
                predictDist = (dist / speed) * targetDistPredictionMult;
            }

            //Get the last position of the target
            var lastPosition = targetPosition;

            //Get the future position of the target
            targetPosition = target.transform.position;

            return targetPosition + ((targetPosition - lastPosition) * predictDist);
        }

        /// <summary>
        /// Shooting is decided here on the physics step; the state methods only raise or clear
        /// Attack.
        /// </summary>
        void FixedUpdate() {
            if (Attack && !GameManager.OnDeadPlayer) {
                if (GameManager.OnDeadPlayer && PlayerTarget) {
                    target = null;
                }
                Ray ray = new Ray(transform.position, transform.forward);
                RaycastHit hit;

                // Fires only while the first thing straight ahead within ShootDistance is target,
                // or something whose root is target. Any other hit stops firing and sends the
                // agent to destination. A ray that hits nothing leaves shooting unchanged.
                if (Physics.Raycast(ray, out hit, ShootDistance)) {
                    if (hit.collider.gameObject == target || hit.collider.gameObject.transform.root.gameObject == target) {
                        _shoot.shooting = true;
                    } else {
                        _shoot.shooting = false;
                        Attack = false;
                        nav.SetDestination(destination);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the last active opponent within SeeDistance, not the nearest, and an existing
        /// target stays if none qualifies. A bad fighter frees its guard point and calls GetAIPos
        /// for every match. A null entry in the good list ends the search at once, skipping the
        /// fallback below.
        /// </summary>
        void SearchTarget() {
            BadBoy = TeamManager.current.BadBoy;
            GoodBoy = TeamManager.current.GoodBoy;
            switch (team) {
                case AITeam.good:
                    foreach (GameObject g in BadBoy) {
                        if (g.activeInHierarchy) {
                            if (Vector3.Distance(transform.position, g.transform.position) <= SeeDistance) {
                                target = g;
                            }
                        }
                    }
                    break;
                case AITeam.bad:
                    foreach (GameObject g in GoodBoy) {
                        if (g == null) {
                            return;
                        }
                        if (g.activeInHierarchy) {
                            if (Vector3.Distance(transform.position, g.transform.position) <= SeeDistance) {
                                if (pos != null) {
                                    pos.busy = false;
                                    pos = null;
                                }
                                _aimanager.GetAIPos(this);
                                target = g;
                            }
                        }
                    }
                    break;
            }

            if (target == null) {
                switch (BehType) {
                    case IdleState.Wander:
                        fsm.ChangeState(States.Wander);
                        break;
                    case IdleState.idle:
                        fsm.ChangeState(States.Idle);
                        break;
                }
            }
        }

        /// <summary>
        /// The fall pose plays for 10 seconds, then 3 more pass before Onfall and OnceCoroutine
        /// clear, 13 seconds in all.
        /// </summary>
        IEnumerator FallAnim() {
            anim.SetBool("fall", true);

            yield return new WaitForSeconds(10f);

            anim.SetBool("fall", false);

            yield return new WaitForSeconds(3f);

            Onfall = false;
            OnceCoroutine = false;
        }

        /// <summary>
        /// A horse at speed 2 or more, or a collider with WagonComponents whose WagonControl speed
        /// is 2 or more, knocks the fighter down for 10 damage. A wagon collider must also carry
        /// WagonControl. Each such hit starts its own FallAnim.
        /// </summary>
        void OnTriggerEnter(Collider other) {
            if (other.tag == "Horse") {
                if (other.GetComponent<HorseController>().speed >= 2) {
                    Onfall = true;
                    StartCoroutine(FallAnim());
                    _health.TakeDamage(10);
                }
            } else {
                if (other.GetComponent<WagonComponents>() != null) {
                    if (other.GetComponent<WagonControl>().speed >= 2) {
                        Onfall = true;
                        StartCoroutine(FallAnim());
                        _health.TakeDamage(10);
                    }
                }
            }
        }
        
        /// <summary>
        /// Registers once per enable: it schedules a grenade through SetGrenadeTime, joins _allAI
        /// and raises GrenadeCount.
        /// </summary>
        void OnEnable() {
            if (!OnceAddAIForList) {
                _aimanager.SetGrenadeTime(this);
                _aimanager._allAI.Add(this);
                _aimanager.GrenadeCount++;
                OnceAddAIForList = true;
            }
        }

        /// <summary>
        /// Leaves _allAI and frees the guard point. GrenadeCount drops only while UseGrenade is
        /// clear, meaning this fighter has not thrown.
        /// </summary>
        void OnDisable() {
            if (!UseGrenade) {
                _aimanager.GrenadeCount--;
            }
            OnceAddAIForList = false;
            if (pos != null) {
                pos.busy = false;
            }
            
            _aimanager._allAI.Remove(this);
        }

        //------------------
        //--Grenade Script--
        //------------------
        public void GetGreanade(float delay) {
            // Schedules one grenade attempt after delay seconds.
            StartCoroutine(GrenadeTimer(delay));
        }


        //------------
        //--Grenade--
        //------------
        private IEnumerator GrenadeTimer(float delay) {
            // After the delay, the fighter throws only if the player is alive and a target exists.
            // It hides the weapon, blocks attacks through NowGrenade, and aims at the player or
            // the player's horse.
            yield return new WaitForSeconds(delay);
            if (!GameManager.OnDeadPlayer && target != null) {
                WeaponGM.SetActive(false);
                Vector3 aimPoint = new Vector3();
                NowGrenade = true;
                UseGrenade = true;
                anim.SetBool("Grenade", true);
                Attack = false;
                if (!GameManager.OnSitHorse) {
                    aimPoint = GameManager.instance.player.transform.position;
                } else {
                    GameObject nowhorse = FindObjectOfType<HorseController>().gameObject;
                    if (GameManager.NowHorse != null) {
                        aimPoint = GameManager.NowHorse.transform.position;
                    }
                }
                // The grenade spawns where the aim point was taken before this wait, not where the
                // target stands now.
                yield return new WaitForSeconds(1f);
                Instantiate(GrenadePrefab, aimPoint, Quaternion.identity);
                WeaponGM.SetActive(true);
                NowGrenade = false;
            }
        }
        //---------
        //--Horse--
        //---------
        private IEnumerator AIHorseBrain() {
            // Five seconds after starting, it makes a single attempt to unseat the player. With
            // more than one fighter in _allAI this is a coin flip; with only one it goes ahead
            // whenever the player is alive and NowHorse is set. Unseating detaches the horse's
            // spawn object, dismounts the rider at the horse, sets FallHourse and hides the horse
            // health display.
            yield return new WaitForSeconds(5f);
            int rand;
            if (_aimanager._allAI.Count > 1) {
                rand = UnityEngine.Random.Range(0, 2);
            } else {
                rand = 1;
            }
            if (rand == 1 && !GameManager.OnDeadPlayer && GameManager.NowHorse != null) {
                GameObject nowhorse = FindObjectOfType<HorseController>().gameObject;


                nowhorse.GetComponent<HorseController>().spawn.transform.parent = null;

                HorseController horse = FindObjectOfType<HorseController>();
                Rider3rdPerson rider = FindObjectOfType<Rider3rdPerson>();
                rider.DisableMounting(horse.transform.position);
                GameManager.instance._PlayerController.FallHourse = true;
                GameManager.instance.HorseHealth.gameObject.SetActive(false);
            }
        }
    }
}

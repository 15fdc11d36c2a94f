using MelviTor.Tools;
using MelviTor.Tools.SaveSystem;
using System.Collections;
using UnityEngine;

namespace MelviTor
{
    /// <summary>
    /// Computa todas as interações na movimentação do personagem
    /// - Pressionar os botões
    /// - Antecipa a movimentação correta com base nos inputs recebidos
    /// </summary>
    public class PlayerController : MonoBehaviour
    {
        /// <summary>
        /// Guarda a vida do jogador que será atualizada conforme a necessidade
        /// </summary>
        public float Health
        {
            get
            {
                // Health has no backing field. Every read and write goes through MelviTorSave.
                return MelviTorSave.GetFloat("Heath");
            }
            set
            {
                MelviTorSave.SetFloat("Heath", value);
            }
        }

        /// <summary>
        /// Guarda a armadura do jogador que será atualizada conforme a necessidade
        /// </summary>
        public float armor
        {
            get
            {
                // Armor has no backing field either, and every read and write goes through
                // MelviTorSave.
                return MelviTorSave.GetFloat("Armor");
            }
            set
            {
                MelviTorSave.SetFloat("Armor", value);
            }
        }
        /// <summary>
        /// Vida maxima do personagem
        /// </summary>
        public float MaxHealth = 100f;
        /// <summary>
        /// Alavanca de velocidade para cair no chão com suas devidas animações
        /// </summary>
        public float GravityForce = 70f;
        /// <summary>
        /// delegate usado para chamar as funções quando o jogador morrer
        /// </summary>
        public delegate void PlayerEvent();
        /// <summary>
        /// evento responsavel por chamar todas as funções da cena de combate quando o jogador morrer
        /// </summary>
        public static event PlayerController.PlayerEvent OnDied;
        /// <summary>
        /// evento de quando o jogador atira
        /// </summary>
        public static event PlayerController.PlayerEvent OnFire;
        /// <summary>
        /// evento quando o jogador arremessa alguma granada
        /// </summary>
        public static event PlayerController.PlayerEvent OnGreande;
        /// <summary>
        /// evento de quando o jogador realiza uma recarga em alguma arma
        /// </summary>
        public static event PlayerController.PlayerEvent OnRealod;
        /// <summary>
        /// Variavel usada para verificar se a arma esta na coluna do personagem
        /// </summary>
        public bool WeaponSpine
        {
            get
            {
                // Backed by an animator parameter, so PAnimator must be assigned before this is
                // used.
                return this.PAnimator.GetBool("WeaponSpine");
            }
            set
            {
                this.PAnimator.SetBool("WeaponSpine", value);
            }
        }

        public bool FallHourse
        {
            get
            {
                return this.PAnimator.GetBool("FallHourse");
            }
            set
            {
                this.PAnimator.SetBool("FallHourse", value);
            }
        }

        /// <summary>
        /// determina quando o personagem está no chão ou não o jogador está voando
        /// </summary>
        public bool IsGrounded = true;

        /// <summary>
        /// determina se o personagem está controlavel ou não
        /// </summary>
        public bool CanControll;

        private bool onceDeadMinus;
        /// <summary>
        /// Determina se o personagem está morto ou está vivo
        /// </summary>
        public bool IsDead;
        /// <summary>
        /// Determina se o personagem está R mirando ou não
        /// </summary>
        public bool IsAimed;
        /// <summary>
        /// Determina se o personagem está mirando quando estiver em cima.
        /// </summary>
        public bool IsAimedInCover;
        /// <summary>
        /// Determina se o personagem está agachando ou não
        /// </summary>
        public bool IsCrouched;
        /// <summary>
        /// Determina se personagem pode virar ou não
        /// </summary>
        public bool CanTurn;
        /// <summary>
        /// Determina se pode pegar algum item no jogo
        /// </summary>
        public bool CanPickup;
        /// <summary>
        /// Determina se o personagem está segurando alguma arma
        /// </summary>
        public bool IsHoldingWeapon;
        /// <summary>
        /// Determina se o personagem está segurando a arma de disparo ou disparando
        /// </summary>
        public bool IsShooting;
        /// <summary>
        /// Determina se o personagem está realizando alguma recarga
        /// </summary>
        public bool IsReloading;
        /// <summary>
        /// Determina se o personagem está atacando ou não
        /// </summary>
        public bool IsAttacking;
        /// <summary>
        /// Determinar se o personagem está usando venda
        /// </summary>
        public bool IsHealing;
        /// <summary>
        /// Determina se o personagem está usando arma branca
        /// </summary>
        public bool UseMelee;
        /// <summary>
        /// Determina se o personagem esta em cima ou embaixo de algum lugar
        /// </summary>
        public bool IsInCover;
        /// <summary>
        /// Determina se o personagem esta segurando alguma granada
        /// </summary>
        public bool IsHoldingGrenade;
        /// <summary>
        /// caso o persona esteja segurando algum picareta que ele possa abrir algum lugar ou destruir algo
        /// </summary>
        public bool IsPickAxe;
        /// <summary>
        /// caso o personagem esteja empurrando algum objeto deve ser ativado essa função
        /// </summary>
        public bool IsPushing;
        /// <summary>
        /// Caso o personagem esteja escalado alguma escada deve ativar essa função
        /// </summary>
        public bool IsClimbingLadder;
        /// <summary>
        /// Caso o personagem esteja querido ir para algum carro ou trator deve ativar essa função
        /// </summary>
        public bool IsGoToCar;
        /// <summary>
        /// Desativa a movimentação do personagem caso o personagem esteja pegando munição de algum lugar
        /// </summary>
        public bool IsPickupAmmo;
        /// <summary>
        /// Apenas para teste apenas usado no editor
        /// </summary>
        public bool ForceAimForTesting;
        /// <summary>
        /// Apenas para teste apenas usado no editor
        /// </summary>
        public bool ForceSpeedUp;
        /// <summary>
        /// Variaveis da trajetoria de granada
        /// </summary>
        public LineRenderer PredictionLine;
        /// <summary>
        /// Ativa o ajuste dos dados das armas que estão dentro do jogo.
        /// </summary>
        public bool SettingsWeapons;
        /// <summary>
        /// Transform do personagem
        /// </summary>
        private Transform PTransform;
        /// <summary>
        /// RigidBody do personagem para movimenta-lo
        /// </summary>
        [HideInInspector]
        public Rigidbody PRigidBody;
        /// <summary>
        /// Todas as classes que estão sendo usadas dentro do jogo
        /// </summary>
        public Hats hats;
        public Transform aimtarget;
        public CapsuleCollider PCollider, MainColider, CoverColider;
        public AimController AimController;
        public Transform horsespawnpose, HorseGOPos;
        public WeaponController PWController;
        public DamageIndicator _damageindicator;
        public PlayerCamera PCamera;
        public Animator PAnimator;
        public GameObject RagDoll;
        public LayerMask WalkableLayer;
        public WeaponManager _WeaponManager;
        public GameManager _GameManager;
        public GameObject[] btn_cover;
        public GameObject fireBtn;

        private PlayerGUI _playerGUI;


        /// <summary>
        /// Variaveis para identificar as animações de personagens
        /// </summary>
        private int NoWeaponHashTag = Animator.StringToHash("NoWeapon");
        private int PickObjectHashTag = Animator.StringToHash("PickObject");
        private int JumpHashTag = Animator.StringToHash("Jump");
        private int FallHashTag = Animator.StringToHash("Fall");
        private int LandHashTag = Animator.StringToHash("Land");
        private int RollHashTag = Animator.StringToHash("Roll");
        private int SlideHashTag = Animator.StringToHash("Slide");
        private int HealHashTag = Animator.StringToHash("Heal");
        private int StartCoverHashTag = Animator.StringToHash("StartCover");
        private int CoverHashTag = Animator.StringToHash("Cover");
        private int HitHashTag = Animator.StringToHash("Hit");
        private int GrenadeHashTag = Animator.StringToHash("Grenade");
        private int AttackHashTag = Animator.StringToHash("Attack");
        private int ReloadHashTag = Animator.StringToHash("Reload");
        private int LadderHashTag = Animator.StringToHash("Ladder");
        private string jumpType = string.Empty;
        /// <summary>
        /// Vector utilizado para resetar o colider do personagem
        /// </summary>
        private Vector3 oldColliderVector = Vector3.zero;

        private bool processCharRotation = true;

        /// <summary>
        /// Utilizado para pulos ou para escalar coisas na frente do personagem
        /// </summary>
        private Vector3 pTop = Vector3.zero;
        /// <summary>
        /// Utilizado para pulos ou para escalar
        /// </summary>
        private Vector3 pMiddle = Vector3.zero;
        /// <summary>
        /// Utilizado para pulos ou para escalar
        /// </summary>
        private Vector3 pDown = Vector3.zero;

        /// <summary>
        /// Utilizado para mostrar a trajetoria de interações com granadas
        /// </summary>
        private Vector3 startingVelocity = Vector3.zero;
        /// <summary>
        /// valor para guardar a velocidade da granada que foi lancado
        /// </summary>
        private float lob = 0.75f;

        /// <summary>
        /// Velocidade atual de movimentação do persoangem
        /// </summary>
        public float CurrentSpeed,CurrentHorizontalSpeed;
        /// <summary>
        /// Taxa de rotação do personagem
        /// </summary>
        public float TurnRate;
        /// <summary>
        /// Utilizado para controllar o tempo quando o jogador cair da motoPrastalarga
        /// </summary>
        public float saveTimer;
        /// <summary>
        /// ID de arma que está no personagem
        /// </summary>
        public int WeaponId,realweaponid;
        /// <summary>
        /// Determina se o jogador foi atacado ou se não salva o timer
        /// </summary>
        public bool IsSaveTime;
        /// <summary>
        /// Tempo de disparo entre cada tiro executado
        /// </summary>
        private float lastShootTime;
        /// <summary>
        /// Valor anterior a altura do colider
        /// </summary>
        private float oldColliderHeight;
        /// <summary>
        /// Valor da altura do pulo do personagem
        /// </summary>
        private float jumpHeight;
        /// <summary>
        /// Quando o personagem terminar de fazer um pulo ou descer de algum lugar tem que ativar essa variavel para identificar que o personagem já esta no chão.
        /// </summary>
        private bool landed;
        /// <summary>
        /// Indica se o personagem estava caindo
        /// </summary>
        private bool wasFalling;
        /// <summary>
        /// Identifica quando o personagem está em cima de alguma caixa ou obstáculos
        /// </summary>
        private bool reachCoverLimit;
        /// <summary>
        /// Caso o personagem estja deslizando pelo cenario ou rolando
        /// </summary>
        private bool isSliding;
        /// <summary>
        /// Caso o personagem esteja escalando alguma escada ou obstáculo.
        /// </summary>
        private bool climbingLadder;
        /// <summary>
        /// Identifica se o personagem está em cima de algum obstáculo ou não
        /// </summary>
        private bool isAimingTransitionInCover = false;
        /// <summary>
        /// Hit do personagem para identificar onde está acontecendo o uso de colisão
        /// </summary>
        private RaycastHit coverHit;
        /// <summary>
        /// velocidade vertical do personagem
        /// </summary>
        private float currentVerticalInput;
        /// <summary>
        /// Velocidade horizontal do personagem
        /// </summary>
        private float currentHorizontalInput;
        /// <summary>
        /// Velocidade do personagem para ir mirar em alguma coisa em cima de algum obstáculo
        /// </summary>
        private float lookWeight = 0f;
        /// <summary>
        /// Codigo caso o personagem esteja enpurrando alguma caixa ou algo do tipo
        /// </summary>
        private bool wasPushing;
        private PushObject pushObject;
        /// <summary>
        /// Verifica se o personagem estava agachado antes para voltar ao padrão
        /// </summary>
        private bool wasCrouched;
        /// <summary>
        /// Posição do personagem quando ele sair de trás de algum obstaculo
        /// </summary>
        private Vector3 coverPositionBeforeAim;
        /// <summary>
        /// Verifica se o personagem está no chão ou não
        /// </summary>
        private bool checkIsGrounded = true;
        private float distToGround;
        #region "Movement and  Inputs"
        /// <summary>
        /// Iniciamento da classe responsavel para rodar a interaçã do personagem e todas as informações do mesmo
        /// </summary>
        private void Start()
        {

            IsGrounded = true;
            distToGround = this.PCollider.bounds.extents.y;
            _playerGUI = FindObjectOfType<PlayerGUI>();
            IsDead = false;
            // This writes 100 into the saved value, so every Start begins at full health whatever
            // was stored.
            Health = 100f;
            _damageindicator = base.GetComponent<DamageIndicator>();
            if (this.PCollider != null)
            {
                this.oldColliderVector = this.PCollider.center;
                this.oldColliderHeight = this.PCollider.height;
            }
            if (this.PRigidBody == null)
            {
                this.PRigidBody = base.GetComponent<Rigidbody>();
            }
            this.PTransform = base.transform;
            // Needs a scene object named _System that carries a WeaponManager.
            _WeaponManager = GameObject.Find("_System").GetComponent<WeaponManager>();

            _GameManager = FindObjectOfType<GameManager>();
            PredictionLine.SetWidth(0.2f, 0.2f);

            startingVelocity = PTransform.position;
        }

        private void Awake()
        {

            if (this.AimController == null)
            {
                this.AimController = base.gameObject.GetComponent<AimController>();
            }

            if (this.PAnimator == null)
            {
                this.PAnimator = base.gameObject.GetComponent<Animator>();
            }

            this.PTransform = base.transform;

            // These are the probe points for the cover, vault and push rays. Example at scale Y 1
            // and position Y 0: pTop is at Y 3, pMiddle at Y 2 and pDown at Y 0.5. They go stale
            // as soon as the player moves.
            float charHeight = PTransform.lossyScale.y;
            float radius = charHeight / 2f;
            Vector3 topCorrection = new Vector3(0, charHeight + 1f, 0);
            Vector3 downCorrection = new Vector3(0, 0.5f, 0);
            Vector3 middleCorrection = new Vector3(0, radius + 0.5f, 0);
            this.pTop = PTransform.position + (Vector3.up) + topCorrection;
            this.pMiddle = PTransform.position + (Vector3.up) + middleCorrection;
            this.pDown = PTransform.position + (Vector3.up) - downCorrection;
        }

        /// <summary>
        /// Atualiza o estado do personagem a cada frame
        /// </summary>
        private void Update()
        {
            // The animator's EndRealod bool sets IsReloading every frame. A true set by
            // ReloadWeapon therefore only lasts until the next Update.
            IsReloading = this.PAnimator.GetBool("EndRealod");
            if (!WeaponSpine)
            {
                IsAimed = IsShooting;
            }

            // This turn toward the camera runs before the IsDead and CanControll checks, so it
            // still applies while dead or without control. During a reload it ends the whole
            // Update early, which skips input and animator sync for that frame.
            if (IsShooting)
            {
                if (IsReloading)
                {
                    return;
                }
                // Takes the camera's Y and W quaternion components and keeps the character's X and
                // Z. The factor deltaTime * 28 is about 0.47 at 60 fps, so roughly half the
                // remaining angle closes each frame.
                Quaternion newRotation = new Quaternion(PTransform.rotation.x, PCamera.MCamera.rotation.y, PTransform.rotation.z, PCamera.MCamera.rotation.w);
                PTransform.rotation = Quaternion.Slerp(PTransform.rotation, newRotation, Time.deltaTime * 28f);
            }

            if (IsDead)
            {
                PCamera.CanControll = false;
                return;
            }


            // Without control, the locomotion parameters are zeroed each frame so the animator
            // does not keep playing the last movement.
            if (!CanControll)
            {
                this.PAnimator.SetFloat("VerticalSpeed", 0f);
                this.PAnimator.SetFloat("HorizontalSpeed", 0f);
                this.PAnimator.SetFloat("TurnRate", 0f);
                this.PAnimator.SetBool("Turn", false);
                return;
            }

            ApplySpeed();
            WeaponCheck();
            HandleInput();
            WaitPickObjectAmmo();
            WaitStartCover();
            WaitPickObject();
            WaitStepOver();
            WaitUncover();
            waitSlide();
            waitRoll();
            WaitHeal();
            WaitHit();
            // Animator parameters are written only when they differ from the current value.
            if (PAnimator.GetBool("Aim") != IsAimed)
            {
                PAnimator.SetBool("Aim", IsAimed);
            }
            if (PAnimator.GetBool("CoverAim") != IsAimedInCover)
            {
                PAnimator.SetBool("CoverAim", IsAimedInCover);
            }
            if (PAnimator.GetBool("Grenade") != IsHoldingGrenade)
            {
                PAnimator.SetBool("Grenade", IsHoldingGrenade);
            }
            if (PAnimator.GetBool("Push") != IsPushing)
            {
                PAnimator.SetBool("Push", IsPushing);
            }


            if (IsHoldingGrenade)
            {
                if (!PredictionLine.enabled)
                {
                    PredictionLine.enabled = true;
                }
                // The launch velocity is recomputed every frame, from the camera LookAt to the aim
                // target.
                startingVelocity = GetTrajectoryVelocity(PCamera.LookAt.position, PCamera.AimTarget.position, lob, new Vector3(0, -9.8f, 0));
                lob = Mathf.Clamp(lob, 0.1f, 1.5f);
                UpdatePredictionLine();
            }
            else if (PredictionLine.enabled)
            {
                PredictionLine.enabled = false;
            }
            if (PAnimator.GetBool("Turn") != CanTurn)
            {
                PAnimator.SetBool("Turn", CanTurn);
            }

            if (IsAimed || IsAimedInCover)
            {
                AimController.Active = true;
            }
            else
            {
                AimController.Active = false;
            }
            if (PCamera != null)
            {
                if (IsAimed || IsAimedInCover)
                {
                    PCamera.IsAimed = true;
                }
                else
                {
                    PCamera.IsAimed = false;
                }

            }
            LimitCoverMovement();
            checkPush();

        }

        private void LateUpdate()
        {
            if (!IsDead && CanControll)
            {



                if (transform.rotation.z != 0 || transform.rotation.x != 0 && IsAimed)
                {
                    transform.rotation = new Quaternion(0, transform.rotation.y, 0, transform.rotation.w);
                }
                // Rotation runs in LateUpdate, after this frame's input and aim flags are set.
                // processCharRotation holds it off during cover, pushes, slides and vaults.
                if (PCamera != null && processCharRotation)
                {
                    ProcessCharacterRotation();
                }

            }
        }
        /// <summary>
        /// Verifica atualiza todos os tipos de pontos para que o personagem possa subir, descer ou pular em qualquer lugar.
        /// </summary>
        private void setPlayerPoints()
        {
            // Uses the same formulas as Awake. It must run before any ray from pTop, pMiddle or
            // pDown in a frame where the player may have moved.
            float charHeight = PTransform.lossyScale.y;
            float radius = charHeight / 2f;
            Vector3 topCorrection = new Vector3(0, charHeight + 1f, 0);
            Vector3 downCorrection = new Vector3(0, 0.5f, 0);
            Vector3 middleCorrection = new Vector3(0, radius + 0.5f, 0);
            this.pTop = PTransform.position + (Vector3.up) + topCorrection;
            this.pMiddle = PTransform.position + (Vector3.up) + middleCorrection;
            this.pDown = PTransform.position + (Vector3.up) - downCorrection;
        }

        /// <summary>
        /// Aplica a gravidade e verifica as quedas e os pulos do personagem.
        /// </summary>
        private void FixedUpdate()
        {
            if (IsDead || !CanControll)
            {
                return;
            }

            // During a jump, gravity is held off until 65% of the Jump clip so ApplyJumpHeight can
            // lift the player. Leaving the Jump state clears startedJump.
            if (startedJump)
            {
                if (currentStateInfoTag(0) == JumpHashTag)
                {
                    float animTime = currentAnimationTime(0);
                    if (animTime > 0.65f)
                    {
                        ApplyGravity();
                    }
                }
                else
                {
                    startedJump = false;
                }
            }
            else if (!IsGrounded)
            {
                ApplyGravity();
                FallLand();
            }
            else
            {
                FallLand();
            }
            // Outside a jump, moving forward also adds gravity each physics step, except in the
            // Slide state.
            if (!startedJump)
            {
                if (CurrentSpeed > 0f)
                {
                    if (currentStateInfoTag(0) != SlideHashTag)
                    {
                        ApplyGravity();
                    }
                }
            }
        }

        /// <summary>
        /// Posiciona as mãos do personagem no objeto que está sendo empurrado.
        /// </summary>
        /// <param name="layerIndex"></param>
        private void OnAnimatorIK(int layerIndex)
        {
            if (IsPushing && pushObject != null)
            {
                PAnimator.SetIKPosition(AvatarIKGoal.LeftHand, pushObject.LeftHandPosition.position);
                PAnimator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1.0f);

                PAnimator.SetIKPosition(AvatarIKGoal.RightHand, pushObject.RightHandPosition.position);
                PAnimator.SetIKRotation(AvatarIKGoal.RightHand, pushObject.RightHandPosition.rotation);
                PAnimator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1.0f);
                PAnimator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1.0f);
            }
        }
        /// <summary>
        /// Segue a codificação de como o personagem mira funciona para que ele sempre esteja alinhado com a posição correta e caso ele atire em algum lugar ele sempre mire na direção certa
        /// E faz a rotação do personagem.
        /// </summary>
        private void ProcessCharacterRotation()
        {
            if (PTransform == null)
            {
                return;
            }

            Quaternion newRotation = Quaternion.identity;
            if (IsAimed)
            {
                newRotation = new Quaternion(PTransform.rotation.x, PCamera.MCamera.rotation.y, PTransform.rotation.z, PCamera.MCamera.rotation.w);
                PTransform.rotation = Quaternion.Slerp(PTransform.rotation, newRotation, Time.deltaTime * 28f);
            }
            else
            {
                // Without aiming, the character only turns toward the camera while there is
                // movement input.
                if (currentHorizontalInput != 0 || currentVerticalInput != 0)
                {
                    float velocity = 0f;
                    
                    if (CurrentSpeed < 0)
                    {
                        velocity = -CurrentSpeed;
                    }
                    else if (CurrentSpeed > 0)
                    {
                        velocity = CurrentSpeed;
                    }
                    else
                    {
                        if (CurrentHorizontalSpeed < 0)
                        {
                            velocity = -CurrentHorizontalSpeed;
                        }
                        else if (CurrentHorizontalSpeed > 0)
                        {
                            velocity = CurrentHorizontalSpeed;
                        }
                        if (CurrentSpeed > .7)
                        {
                            velocity += 7;
                        }
                    }

                    newRotation = new Quaternion(PTransform.rotation.x, PCamera.MCamera.rotation.y, PTransform.rotation.z, PCamera.MCamera.rotation.w);
                    PTransform.rotation = Quaternion.Slerp(PTransform.rotation, newRotation, Time.deltaTime * (4.5f + velocity));
                }
            }
        }

        /// <summary>
        /// Controlla a velocidade de movimentação do personagem quando ele estiver segurando ou não alguma arma 
        /// e aplica a velocidade correta de movimentação do personagem.
        /// </summary>
        private void ApplySpeed()
        {
            bool mode = true;
            float verticalMainSpeed = 3f;
            float verticalSpeedMin = -1f;
            float vertical = ControlFreak2.CF2Input.GetAxis("Vertical");
            currentVerticalInput = vertical;


            float horizontal = ControlFreak2.CF2Input.GetAxis("Horizontal");
            currentHorizontalInput = horizontal;

            if (vertical != 0)
            {
                // Axis values are clamped to the range -1 to 3, and the same bounds are used for
                // the horizontal axis.
                vertical = Mathf.Clamp(vertical, verticalSpeedMin, verticalMainSpeed);
            }

            if (horizontal != 0)
            {
                horizontal = Mathf.Clamp(horizontal, verticalSpeedMin, verticalMainSpeed);
            }

            if (!CanTurn)
            {
                if (vertical != 0)
                {
                    if (mode && CurrentHorizontalSpeed == 0f && CurrentSpeed > 0.1f)
                    {
                        // Moving straight forward ramps CurrentSpeed toward 3 at 1.6% of the gap
                        // per frame. Example: from 1, about 10 frames bring it to 1.3, the slide
                        // threshold.
                        CurrentSpeed = Mathf.Lerp(CurrentSpeed, verticalMainSpeed, 0.016f);
                    }
                    else
                    {
                        CurrentSpeed = Mathf.Lerp(CurrentSpeed, vertical, 0.09f);

                    }
                }
                else if (CurrentSpeed < -0.01f || CurrentSpeed > 0.01f)
                {
                    CurrentSpeed = Mathf.Lerp(CurrentSpeed, 0f, 0.09f);
                }
                else
                {
                    CurrentSpeed = 0f;
                }
            }
            else
            {
                // While turning in place, the speed follows the raw axis with no smoothing.
                CurrentSpeed = vertical;
            }

            if (horizontal != 0)
            {
                CurrentHorizontalSpeed = Mathf.Lerp(CurrentHorizontalSpeed, horizontal, 0.09f);
            }
            else if (CurrentHorizontalSpeed < -0.01f || CurrentHorizontalSpeed > 0.01f)
            {
                CurrentHorizontalSpeed = Mathf.Lerp(CurrentHorizontalSpeed, 0f, 0.09f);
            }
            else
            {
                CurrentHorizontalSpeed = 0f;
            }

            if (!IsGoToCar)
            {
                PAnimator.SetFloat("VerticalSpeed", CurrentSpeed);
                PAnimator.SetFloat("HorizontalSpeed", CurrentHorizontalSpeed);
            }
            else
            {
                // While heading to a vehicle, the forward blend is held at 1 whatever the input.
                PAnimator.SetFloat("VerticalSpeed", 1f);
            }
            // TurnRate moves 10% of the way toward Mouse X each frame, so a flick decays over
            // several frames.
            TurnRate = Mathf.Lerp(TurnRate, ControlFreak2.CF2Input.GetAxis("Mouse X"), 0.1f);
            PAnimator.SetFloat("TurnRate", TurnRate);
            if (PAnimator.GetBool("Crouch") != IsCrouched)
            {
                PAnimator.SetBool("Crouch", IsCrouched);
            }
        }

        /// <summary>
        /// Controlla a gravidade do personagem quando ele sair de alguma queda
        /// </summary>
        private void ApplyGravity()
        {
            if (currentStateInfoTag(0) == FallHashTag)
            {
                // In the Fall state the force also carries CurrentSpeed * 3 along Z. It is applied
                // once in world space and once relative to the character.
                Vector3 gravity = new Vector3(PRigidBody.velocity.x, -1f, CurrentSpeed * 3);
                this.PRigidBody.AddForce(gravity * GravityForce);
                this.PRigidBody.AddRelativeForce(gravity * GravityForce);
            }
            else
            {
                Vector3 gravity = new Vector3(0, -1, 0);
                this.PRigidBody.AddForce(gravity * GravityForce);
                if (CurrentSpeed > 0f)
                {
                    this.PRigidBody.AddRelativeForce(gravity * GravityForce);
                }
            }
        }

        /// <summary>
        /// Controlla quando o personagem deve cair da construção
        /// </summary>
        private void FallLand()
        {
            // A fall counts only when not grounded and not in a roll, slide or ladder climb.
            // wasFalling stays set until the player is grounded and the Land state is reached.
            // Land is raised once and cleared in that state.
            bool isFalling = false;
            if (!this.IsGrounded)
            {
                if (currentStateInfoTag(0) != RollHashTag)
                {
                    if (currentStateInfoTag(0) != SlideHashTag)
                    {
                        if (!IsClimbingLadder)
                        {
                            landed = false;
                            isFalling = true;
                        }
                    }
                }
            }
            if (isFalling)
            {
                if (!wasFalling)
                {
                    wasFalling = true;
                }
            }

            if (PAnimator.GetBool("Fall") != isFalling)
            {
                PAnimator.SetBool("Fall", isFalling);
            }

            if (wasFalling)
            {
                if (IsGrounded)
                {
                    if (!landed)
                    {

                        if (!PAnimator.GetBool("Land"))
                        {
                            landed = true;
                            PAnimator.SetBool("Land", true);
                        }
                    }

                    if (currentStateInfoTag(0) == LandHashTag)
                    {
                        PAnimator.SetBool("Land", false);
                        wasFalling = false;
                    }
                }
            }

        }

        /// <summary>
        /// Controla os inputs do personagem
        /// </summary>
        private void HandleInput()
        {
            if (IsDead)
            {
                return;
            }

            // Aiming needs a weapon id above 0 and the player grounded and not falling, vaulting,
            // sliding, rolling or reloading. Without the button, both aim flags are cleared every
            // frame.
            if (ControlFreak2.CF2Input.GetButton("Fire2") && this.WeaponId > 0 && !wasFalling && IsGrounded && !isPassingOver && !isSliding && currentStateInfoTag(0) != RollHashTag && !isRolling && !IsReloading)
            {
                if (currentStateInfoTag(2) != HealHashTag)
                {
                    if (IsPickAxe)
                    {
                        return;
                    }
                    if (currentStateInfoTag(0) == CoverHashTag && !IsAimedInCover)
                    {
                        IsAimed = false;
                    }
                    else
                    {
                        if (isAimingTransitionInCover)
                        {
                            IsAimed = false;
                        }
                        else
                        {
                            if (this.PWController.CurrentSelectedWeapon != null)
                            {
                                if ((this.PWController.CurrentSelectedWeapon.BulletType) != BulletType.Type.NoWeapon)
                                {
                                    PCamera.IsCrouched = false;
                                    if (ControlFreak2.CF2Input.GetMouseButtonDown(2) && this.PWController.CurrentSelectedWeapon.UseScope)
                                    {
                                        this.PWController.ActivateScope = true;
                                    }
                                    // With a grenade selected, the aim button holds the grenade
                                    // instead, which turns on the prediction line in Update.
                                    if (this.PWController.CurrentSelectedWeapon.BulletType == BulletType.Type.Grenade)
                                    {
                                        IsAimed = false;
                                        IsHoldingGrenade = true;
                                    }
                                    else
                                    {
                                        IsHoldingGrenade = false;
                                        IsAimed = true;
                                    }
                                }
                                else
                                {
                                    IsHoldingGrenade = false;
                                    IsAimed = false;
                                }
                            }
                            else
                            {
                                IsHoldingGrenade = false;
                                IsAimed = false;
                            }

                        }
                    }
                }
                else
                {
                    IsAimed = false;
                    IsHoldingGrenade = false;
                }

            }
            else
            {
                IsAimed = false;
                IsHoldingGrenade = false;

            }

            if (canInteract())
            {
                if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.C))
                {
                    IsCrouched = !IsCrouched;
                }
            }

            if (this.WeaponId > 0)
            {
                if (this.PWController.CurrentSelectedWeapon != null)
                {
                    // Grenades and the no-weapon slot use the melee animation set.
                    if (this.PWController.CurrentSelectedWeapon.BulletType == BulletType.Type.NoWeapon || this.PWController.CurrentSelectedWeapon.BulletType == BulletType.Type.Grenade)
                    {
                        UseMelee = true;
                    }
                    else
                    {
                        UseMelee = false;
                    }
                }
                else
                {
                    UseMelee = false;
                }
            }
            else
            {
                UseMelee = false;
            }

            if (ForceAimForTesting && !this.PWController.CurrentSelectedWeapon.UseScope)
            {
                IsAimed = true;
            }


            if (SettingsWeapons)
            {
                IsAimed = true;
            }

            // Firing needs the camera active, the target not too close, no roll or heal playing
            // and a current weapon slot other than 0.
            if (PCamera.gameObject.activeSelf && !this.PWController.ReachMinimumDistance && ControlFreak2.CF2Input.GetButton("Fire1") && currentStateInfoTag(0) != RollHashTag && currentStateInfoTag(2) != HealHashTag && _WeaponManager.nowWeapon != 0)
            {
                if (IsReloading)
                {
                    return;
                }
                // The pick branch does not return, so the ammo check below also runs for it.
                if (this.PWController.CurrentSelectedWeapon.BulletType == BulletType.Type.Pick)
                {
                    IsShooting = true;
                    if (!PAnimator.GetBool("AxePick"))
                    {
                        StartCoroutine(PickAxeTimer());
                    }
                }
                if (this.PWController.CurrentSelectedWeapon.BulletsLeft > 0)
                {
                    // lastShootTime holds the earliest time of the next shot. Example:
                    // ShootTimeout 0.1 at time 5.0 allows the next shot after 5.1.
                    if (lastShootTime < Time.time)
                    {
                        lastShootTime = Time.time + this.PWController.CurrentSelectedWeapon.ShootTimeout;
                        this.PWController.WhileShooting();
                        IsShooting = true;
                    }
                }
                else
                {
                    IsShooting = false;
                    if (this.PWController.CurrentSelectedWeapon.BulletBoxCount > 0 && !IsReloading)
                    {
                        this.ReloadWeapon();
                    }
                    else
                    {
                        // With no rounds and no spare boxes, WhileShooting is still called, which
                        // leaves the empty case to the weapon controller.
                        this.PWController.WhileShooting();
                    }
                }
            }
            else if (!IsPickAxe)
            {
                IsShooting = false;
                if (!IsAimed && this.PWController.CurrentSelectedWeapon != null && UseMelee && ControlFreak2.CF2Input.GetButton("Fire1"))
                {
                    if (this.PWController.CurrentSelectedWeapon.BulletType == BulletType.Type.Grenade)
                    {
                        // Grenades share lastShootTime with guns and are thrown only while held
                        // and when not already in the Grenade state.
                        if (lastShootTime < Time.time && IsHoldingGrenade)
                        {
                            if (currentStateInfoTag(0) != GrenadeHashTag)
                            {
                                lastShootTime = Time.time + this.PWController.CurrentSelectedWeapon.ShootTimeout;
                                IsAttacking = true;
                                StartCoroutine(waitThrowGrenade());
                            }
                        }
                        else
                        {
                            IsAttacking = false;
                        }
                    }
                    else
                    {
                        IsAttacking = true;
                    }
                }
                else
                {
                    IsAttacking = false;
                }
            }

            if (PAnimator.GetBool("UseMelee") != UseMelee)
            {
                PAnimator.SetBool("UseMelee", UseMelee);
            }

            if (IsHoldingGrenade)
            {
                if (PAnimator.GetBool("Shoot") != IsShooting)
                {
                    PAnimator.SetBool("Shoot", IsShooting);
                }
            }
            else
            {
                if (PAnimator.GetBool("Shoot") != IsShooting)
                {
                    PAnimator.SetBool("Shoot", IsShooting);
                }
            }

            if (PAnimator.GetBool("Attack") != IsAttacking)
            {
                PAnimator.SetBool("Attack", IsAttacking);
            }

            if (PAnimator.GetBool("Heal") != IsHealing)
            {
                PAnimator.SetBool("Heal", IsHealing);
            }

            if (CanPickup)
            {
                if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.E))
                {
                    if (canInteract())
                    {

                        this.PickObject();
                    }
                }
            }

            // The same E press that requests a pickup also tries a step-over, so both can start in
            // one frame.
            if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.E))
            {
                if (canInteract())
                {
                    stepOver();
                }
            }

            if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.X))
            {
                if (canInteract())
                {
                    Cover();
                }
            }
            if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.R))
            {
                if (this.PWController.CurrentSelectedWeapon != null)
                {
                    if (canInteract())
                    {
                        if (this.PWController.CurrentSelectedWeapon.BulletBoxCount > 0)
                        {
                            if (!this.PWController.IsGrenade)
                            {
                                this.ReloadWeapon();
                            }
                        }
                    }
                }
            }
            if (IsInCover)
            {
                if (ControlFreak2.CF2Input.GetButton("Fire2") || ForceAimForTesting || SettingsWeapons)
                {
                    if (this.PWController.CurrentSelectedWeapon != null)
                    {
                        if (this.PWController.CurrentSelectedWeapon.BulletType != BulletType.Type.NoWeapon)
                        {
                            // Aiming from cover needs either crouching or being at a cover edge.
                            // Mid-cover while standing, the camera still switches to the cover
                            // view, but IsAimedInCover is not set.
                            bool reachmax = true;
                            if (!IsCrouched)
                            {
                                if (!reachCoverLimit)
                                {
                                    reachmax = false;
                                }
                            }
                            if (reachmax)
                            {
                                if (!IsAimedInCover)
                                {
                                    // Crouch state and position are saved only on the transition
                                    // into cover aim. waitAimInCoverEnd restores them 0.28 s after
                                    // aiming stops.
                                    wasCrouched = IsCrouched;
                                    coverPositionBeforeAim = PTransform.position;
                                    isAimingTransitionInCover = true;
                                    StartCoroutine(waitAimInCoverStart());
                                }
                                IsAimedInCover = true;
                                IsCrouched = false;
                            }
                            PCamera.IsCrouched = true;
                            PCamera.IsAimedInCoverRight = false;
                            PCamera.IsAimedInCoverLeft = false;
                            AimController.rightaimcrouch = false;
                            // CoverSide comes from LimitCoverMovement: 1 selects the right-side
                            // aim pose and -1 the left.
                            if (PAnimator.GetInteger("CoverSide") == 1)
                            {
                                PCamera.IsAimedInCoverRight = true;
                                AimController.rightaimcrouch = true;
                            }
                            else if (PAnimator.GetInteger("CoverSide") == -1)
                            {
                                PCamera.IsAimedInCoverLeft = true;
                            }
                        }
                        else
                        {
                            if (IsAimedInCover)
                            {
                                IsCrouched = wasCrouched;
                                StartCoroutine(waitAimInCoverEnd());
                            }
                            IsAimedInCover = false;
                            // In cover without aim, rotation is held so the player keeps facing
                            // the cover.
                            processCharRotation = false;
                        }
                    }
                    else
                    {
                        if (IsAimedInCover)
                        {
                            IsCrouched = wasCrouched;
                            StartCoroutine(waitAimInCoverEnd());
                        }
                        IsAimedInCover = false;
                        processCharRotation = false;
                    }

                }
                else
                {
                    if (IsAimedInCover)
                    {
                        IsCrouched = wasCrouched;
                        StartCoroutine(waitAimInCoverEnd());
                    }
                    IsAimedInCover = false;
                    processCharRotation = false;
                }
                if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.S))
                {
                    Uncover(false);
                }

                if (reachCoverLimit)
                {
                    if (CurrentHorizontalSpeed != 0)
                    {
                        if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.W))
                        {
                            Uncover(false);
                        }
                        else if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.Space))
                        {
                            Uncover(true);
                        }
                    }
                    else
                    {
                        if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.W))
                        {
                            Uncover(false);
                        }

                        if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.Space))
                        {
                            Uncover(true);
                        }
                    }
                }

            }

            if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.G))
            {
                if (canInteract())
                {
                    Heal();
                }
            }

            if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.Space))
            {
                if (canInteract())
                {
                    // Sliding needs CurrentSpeed of at least 1.3 with no strafe, which the forward
                    // ramp in ApplySpeed provides. Any other Space press becomes a roll.
                    if (CurrentSpeed >= 1.3f && CurrentHorizontalSpeed == 0)
                    {
                        slide();
                    }
                    else
                    {
                        roll();
                    }
                }

            }
            if (!IsAimed)
            {
                // Turning in place is allowed when standing still with mouse turn beyond ±0.1 and
                // not attacking, or when walking backward with LeftShift held.
                if ((TurnRate > 0.1f || TurnRate < -0.1f) && !IsAttacking && CurrentSpeed == 0 && CurrentHorizontalSpeed == 0)
                {
                    CanTurn = true;
                }
                else
                {
                    if (CurrentSpeed < 0f && Input.GetKey(KeyCode.LeftShift))
                    {
                        CanTurn = true;
                    }
                    else
                    {
                        CanTurn = false;
                    }
                }
            }
            else
            {
                CanTurn = false;
            }
        }

        /// <summary>
        /// Verifica o tempo de animação para que o personagem comece a mirar fora de cima do obstaculo ou mude a animação.
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        IEnumerator waitAimInCoverStart(float time = .19f)
        {
            // For 0.19 s after cover aim starts, isAimingTransitionInCover keeps plain aiming off
            // and rotation stays held.
            yield return new WaitForSeconds(time);
            isAimingTransitionInCover = false;
            processCharRotation = true;
        }

        /// <summary>
        /// verifica o tempo da animação de quando o personagem estiver saido da construção ou obstaculo
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        IEnumerator waitAimInCoverEnd(float time = .28f)
        {
            // Snaps back to the position saved when cover aim began and faces the last cover
            // surface that was hit.
            yield return new WaitForSeconds(time);
            PTransform.position = coverPositionBeforeAim;
            PTransform.forward = -coverHit.normal;
        }

        /// <summary>
        /// Funções que controlam a codificação de quando o personagem estiver em cima de alguma construção
        /// </summary>
        private void Cover()
        {
            if (IsInCover)
            {
                return;
            }

            setPlayerPoints();
            Debug.DrawRay(pMiddle, PTransform.forward, Color.yellow);

            // The knee-height ray must find something within 0.5 units to enter cover. If the
            // chest-height ray then finds nothing, the cover is low and the player crouches.
            if (Physics.Raycast(pDown, PTransform.forward, out coverHit, 0.5f))
            {
                RaycastHit chestHit;
                if (!Physics.Raycast(pMiddle, PTransform.forward, out chestHit, 0.5f))
                {
                    IsCrouched = true;
                }

                PTransform.forward = -coverHit.normal;
                processCharRotation = false;
                MelviTorTools.SetActivateManyObject(btn_cover, false);
                // btn_cover needs at least two entries: index 1 is shown while in cover and index
                // 0 outside it.
                btn_cover[1].SetActive(true);
                IsInCover = true;
                reachCoverLimit = false;
                PAnimator.SetBool("Crouch", IsCrouched);
                PAnimator.SetBool("StartCover", true);
                PAnimator.SetBool("InCover", true);
                PAnimator.SetInteger("EvadeSide", 0);
            }
        }

        private bool wasUncovering;
        /// <summary>
        /// Desmonta a condificação de quando o personagem estiver saindo de alguma construção
        /// </summary>
        /// <param name="Evade"></param>
        private void Uncover(bool Evade)
        {
            if (!IsInCover)
            {
                return;
            }
            wasUncovering = true;

            IsInCover = false;
            MelviTorTools.SetActivateManyObject(btn_cover, false);
            btn_cover[0].SetActive(true);
            int side = 0;
            if (Evade)
            {

                // With Evade, horizontal input beyond ±0.1 chooses the EvadeSide; otherwise it
                // stays 0.
                if (currentHorizontalInput > 0.1f)
                {
                    side = 1;
                }
                else if (currentHorizontalInput < -0.1f)
                {
                    side = -1;
                }
            }
            PAnimator.SetInteger("EvadeSide", side);
            PAnimator.SetBool("InCover", false);
            if (IsInCover && !btn_cover[1].activeSelf)
            {
                MelviTorTools.SetActivateManyObject(btn_cover, false);
                btn_cover[1].SetActive(true);
            }
            else if (!IsInCover && !btn_cover[0].activeSelf)
            {
                MelviTorTools.SetActivateManyObject(btn_cover, false);
                btn_cover[0].SetActive(true);
            }
        }

        /// <summary>
        /// Verifica quando o personagem está em cima de alguma construção
        /// </summary>
        private void WaitStartCover()
        {
            if (!IsInCover)
            {
                return;
            }

            if (IsDead)
            {
                return;
            }

            // StartCover is cleared once its state is entered, so it acts as a one-shot request.
            if (StartCoverHashTag == currentStateInfoTag(0))
            {
                PAnimator.SetFloat("VerticalSpeed", 0f, 5f, Time.deltaTime);
                Debug.Log("Start");
                if (PAnimator.GetBool("StartCover"))
                {
                    PAnimator.SetBool("StartCover", false);
                }
            }
        }

        private void WaitUncover()
        {
            if (IsInCover)
            {
                return;
            }

            if (!wasUncovering)
            {
                return;
            }

            if (IsDead)
            {
                return;
            }

            // After leaving cover, rotation control returns once the Cover-tagged state is 15%
            // through.
            if (CoverHashTag == currentStateInfoTag(0))
            {
                float animTime = currentAnimationTime(0);
                if (animTime > 0.15f)
                {
                    Debug.Log("End");
                    wasUncovering = false;
                    processCharRotation = true;
                }
            }
        }

        private void LimitCoverMovement()
        {
            if (!IsInCover)
            {
                return;
            }

            if (wasUncovering)
            {
                return;
            }

            // Edge probes sit 0.9 units to either side along transform.right and 0.8 up, and each
            // casts 1 unit forward. A probe that misses means that side has run out of cover, so
            // CoverSide becomes 1 or -1 and horizontal movement is damped. Moving back the other
            // way faster than 0.05 lifts the limit.
            Vector3 leftCheck = PTransform.position + (PTransform.right * 0.9f);
            leftCheck.y = leftCheck.y + .8f;

            Vector3 rightCheck = PTransform.position - (PTransform.right * 0.9f);
            rightCheck.y = rightCheck.y + .8f;


            bool cantCover = false;

            RaycastHit hitCover;


            if (!Physics.Raycast(leftCheck, PTransform.forward, out hitCover, 1f))
            {
                cantCover = true;
                PAnimator.SetFloat("HorizontalSpeed", 0f, 1f, Time.deltaTime);
                PAnimator.SetInteger("CoverSide", 1);

                if (CurrentHorizontalSpeed < -0.05f)
                {
                    cantCover = false;
                }
            }
            if (!Physics.Raycast(rightCheck, PTransform.forward, out hitCover, 1f))
            {
                cantCover = true;
                PAnimator.SetFloat("HorizontalSpeed", 0f, 1f, Time.deltaTime);
                PAnimator.SetInteger("CoverSide", -1);

                if (CurrentHorizontalSpeed > 0.05f)
                {
                    cantCover = false;
                }
            }

            setPlayerPoints();

            if (Physics.Raycast(pMiddle, PTransform.forward, out coverHit, 1.7f))
            {
                Debug.DrawRay(pMiddle, PTransform.forward, Color.yellow);
                float distance = Vector3.Distance(PTransform.position, coverHit.point);
                // Creeps the player forward at 1.2 units per second while the chest ray hits
                // within 1.7 but the hit point is more than 2.878 from the feet. That distance
                // includes the vertical offset of pMiddle.
                if (distance > 2.878f)
                {
                    PTransform.Translate(new Vector3(0f, 0f, 1.2f) * Time.deltaTime);
                }
            }

            if (!cantCover)
            {
                PAnimator.SetInteger("CoverSide", 0);
            }

            // reachCoverLimit is what permits standing aim over cover and the W and Space exits in
            // HandleInput.
            reachCoverLimit = cantCover;
        }

        /// <summary>
        /// Verifica se o PLayer tem alguma arma e faz a configuração para possa funcionar.
        /// </summary>
        public void ReloadWeapon()
        {
            if (this._WeaponManager.nowWeapon == 0)
            {
                return;
            }

            if (this.PWController.IsGrenade)
            {
                if (!IsHoldingGrenade)
                {
                    return;
                }
            }

            // IsReloading only holds until the next Update; the Reload bool holds until waitReload ends.
            if (IsReloading || PAnimator.GetBool("Reload"))
            {
                return;
            }

            if (this.PWController.CurrentSelectedWeapon == null)
            {
                return;
            }

            if (this.PWController.CurrentSelectedWeapon.BulletType == BulletType.Type.NoWeapon)
            {
                return;
            }

            // Grenades and rocket launchers are never reloaded here, and a full magazine is left
            // as it is.
            if (this.PWController.CurrentSelectedWeapon.BulletType == BulletType.Type.Grenade || this.PWController.CurrentSelectedWeapon.BulletType == BulletType.Type.RocketLauncher)
            {
                return;
            }

            if (this.PWController.CurrentSelectedWeapon.BulletsLeft >= this.PWController.CurrentSelectedWeapon.MaxBullets)
            {
                return;
            }
            IsReloading = true;
            PAnimator.SetBool("Reload", true);
            if (this.PWController.CurrentSelectedWeapon.ReloadSound != null)
            {
                MelviTorTools.PlaySoundAtPosition(this.PWController.CurrentSelectedWeapon.ReloadSound, this.PWController.CurrentSelectedWeapon.MuzzleFlashPosition.transform.position, 0.6f, null);
            }
            this.PWController.lefthand.Realod();
            StartCoroutine(waitReload());
        }

        /// <summary>
        /// Verifica o tempo de realizar a recarga
        /// </summary>
        /// <returns></returns>
        IEnumerator waitReload()
        {
            PAnimator.SetBool("Reload", true);
            // The reload lasts as long as the hand's reload lock (IKHand.Realod, 2 s).
            yield return new WaitForSeconds(2f);
            if (PAnimator.GetBool("Reload"))
            {
                PAnimator.SetBool("Reload", false);
            }
            this.PWController.WhileReloading();
        }

        /// <summary>
        /// Verifica o tempo de emitir a granada
        /// </summary>
        /// <returns></returns>
        IEnumerator waitThrowGrenade()
        {
            // The grenade is released 0.09 s after the throw starts.
            yield return new WaitForSeconds(0.09f);
            ThrowGrenade();
        }

        /// <summary>
        /// Inicia a ação do personagem emitir uma granada de artilharia.
        /// </summary>
        private void ThrowGrenade()
        {
            this.PWController.WhileShooting();
        }

        /// <summary>
        /// Funções que calculam a trajetoria da granada
        /// </summary>
        /// <returns></returns>
        public Vector3 GetStartingVelocity()
        {
            return startingVelocity;
        }

        /// <summary>
        /// Funções que calculam a trajetoria da granada
        /// </summary>
        private void UpdatePredictionLine()
        {
            // The vertex count is reset to the full 360 every frame because an earlier frame may
            // have cut the line short at a hit.
            PredictionLine.SetVertexCount(360);
            Vector3 start = PCamera.LookAt.position;
            for (int i = 0; i < 360; ++i)
            {
                // Point i is the position after i fixed steps, so the 360 vertices span 360 *
                // fixedDeltaTime seconds of flight (7.2 s at 0.02), under the same gravity that
                // startingVelocity is solved with in Update.
                Vector3 end = GetTrajectoryPoint(PCamera.LookAt.position, startingVelocity, i, 1f, new Vector3(0, -9.8f, 0));
                Vector3 direction = end - start;
                direction.Normalize();
                float distance = Vector3.Distance(end, start);
                RaycastHit hit;
                // Each segment between consecutive points is ray cast. On the first hit the line
                // ends at the hit point, and later points are not computed for this frame.
                if (Physics.Raycast(start, direction, out hit, distance))
                {
                    PredictionLine.SetPosition(i, hit.point);
                    PredictionLine.SetVertexCount(i + 1);
                    break;
                }
                start = end;
                PredictionLine.SetPosition(i, end);
            }
        }

        /// <summary>
        /// Funções que calculam a trajetoria da granada
        /// </summary>
        /// <returns></returns>
        private Vector3 GetTargetPosition()
        {
            return new Vector3(PCamera.AimTarget.position.x, PCamera.AimTarget.position.y + 1.8f, PCamera.AimTarget.position.z + 2.8f);
        }

        private Vector3 GetTrajectoryPoint(Vector3 startingPosition, Vector3 initialVelocity, float timestep, float lob, Vector3 gravity)
        {
            float physicsTimestep = Time.fixedDeltaTime;
            Vector3 stepVelocity = initialVelocity * physicsTimestep;
            Vector3 stepGravity = gravity * (physicsTimestep * physicsTimestep);
            // Gives the position after timestep fixed physics steps when gravity is added to
            // velocity before each move. That ordering is what produces the (n*n + n)/2 factor
            // instead of n*n/2. The lob parameter is not read here.
            return startingPosition + timestep * stepVelocity + (timestep * timestep + timestep) * stepGravity / 2f;
        }

        /// <summary>
        /// Funções que calculam a trajetoria da granada
        /// </summary>
        /// <param name="startingPosition"></param>
        /// <param name="targetPosition"></param>
        /// <param name="lob"></param>
        /// <param name="gravity"></param>
        /// <returns></returns>
        public static Vector3 GetTrajectoryVelocity(Vector3 startingPosition, Vector3 targetPosition, float lob, Vector3 gravity)
        {
            float physicsTimestep = Time.fixedDeltaTime;
            float stepsPerSecond = Mathf.Ceil(1f / physicsTimestep);
            // This is the number of fixed steps the grenade should take to reach the target. With
            // fixedDeltaTime 0.02, stepsPerSecond is 50, and lob 0.75 gives 37.5 steps, so a
            // larger lob means a slower, higher arc.
            float stepsToTarget = lob * stepsPerSecond;
            Vector3 stepGravity = physicsTimestep * physicsTimestep * gravity;
            Vector3 finalVelocity = targetPosition;
            Vector3 initialPosition = startingPosition;
            // Inverts GetTrajectoryPoint. It solves start + n*v*dt + (n*n + n)/2 * g*dt*dt =
            // target for v, where n is stepsToTarget. Dividing by the timestep on the next line
            // turns the per-step displacement back into units per second.
            Vector3 initialVelocity = (initialPosition + (stepsToTarget * stepsToTarget + stepsToTarget) * stepGravity / 2f - finalVelocity) * -1f / stepsToTarget;
            initialVelocity /= physicsTimestep;
            return initialVelocity;
        }
        #endregion

        #region "Transtions"
        /// <summary>
        /// verifica se o personagem esta em cima de algum objeto e deve ser ativado ou empurar o objeto para que ele possa ficar na frente do personagem
        /// </summary>
        private void checkPush()
        {
            // No push is checked while vaulting, in cover, airborne, aiming or attacking.
            if (isPassingOver)
            {
                return;
            }
            if (IsInCover)
            {
                return;
            }

            if (!IsGrounded)
            {
                return;
            }

            if (IsAimed)
            {
                return;
            }

            if (IsAimedInCover)
            {
                return;
            }

            if (IsAttacking)
            {
                return;
            }

            RaycastHit hit;
            // This local has the same name as the field; the field only takes its value when a
            // push begins.
            PushObject pushObject = null;

            setPlayerPoints();

            if (Physics.Raycast(pMiddle, PTransform.forward, out hit, 1.8f) && CurrentSpeed > 0.4f)
            {
                if (hit.collider == null)
                {
                    return;
                }
                // The ray reaches 1.8, but only contacts within 1 unit count as pushing.
                if (hit.distance > 1f)
                {
                    return;
                }
                if (CurrentSpeed > 0.4f)
                {
                    GameObject collider = hit.collider.gameObject;
                    if (collider == null)
                    {
                        return;
                    }
                    pushObject = hit.collider.gameObject.GetComponent<PushObject>();

                    if (pushObject != null)
                    {
                        // The player's velocity is copied to the object only while its magnitude
                        // is 0.9 or less; faster movement is not passed on.
                        if (PRigidBody.velocity.magnitude <= 0.9f)
                        {
                            pushObject.ParentRigidbody.velocity = PRigidBody.velocity;
                        }
                        PTransform.forward = -hit.normal;
                        processCharRotation = false;
                        IsPushing = true;
                        wasPushing = true;
                    }
                    else
                    {
                        IsPushing = false;
                    }
                }
                else
                {
                    IsPushing = false;
                }
            }
            else
            {
                IsPushing = false;
            }

            if (wasPushing)
            {
                if (!IsPushing)
                {
                    if (!processCharRotation)
                    {
                        processCharRotation = true;
                    }
                }
            }

            if (IsPushing && pushObject != null)
            {
                if (this.pushObject == null)
                {
                    this.pushObject = pushObject;
                    // On first contact the player is placed one unit in front of the object along
                    // its forward axis, at the player's own height. Later frames keep the stored
                    // object until contact is lost.
                    Vector3 pos = this.pushObject.transform.position + this.pushObject.transform.forward;
                    PTransform.position = new Vector3(pos.x, PTransform.position.y, pos.z);
                }
            }
            else
            {
                if (this.pushObject != null)
                {
                    this.pushObject = null;
                }
            }
        }

        private void slide()
        {
            if (isSliding)
            {
                return;
            }

            if (isRolling)
            {
                return;
            }
            if (IsInCover)
            {
                return;
            }
            isSliding = true;
            PAnimator.SetBool("Slide", isSliding);
        }

        private void waitSlide()
        {
            if (currentStateInfoTag(0) == SlideHashTag)
            {
                // The slide shrinks the collider and lowers the camera LookAt by 2.5 between 10%
                // and 75% of the clip, then restores both after 75%. The height comparisons make
                // each half run only once. The two 2.5 shifts must stay paired, or LookAt drifts
                // by 2.5 per slide.
                if (currentAnimationTime(0) > 0.1f)
                {
                    PAnimator.SetBool("Slide", false);
                    if (currentAnimationTime(0) > 0.75f)
                    {
                        isSliding = false;
                        if (PCollider.height != this.oldColliderHeight)
                        {
                            PCamera.LookAt.position = new Vector3(PCamera.LookAt.position.x, PCamera.LookAt.position.y + 2.5f, PCamera.LookAt.position.z);
                            PCollider.height = this.oldColliderHeight;
                            PCollider.center = this.oldColliderVector;
                            processCharRotation = true;
                        }
                    }
                    else
                    {
                        if (PCollider.height == oldColliderHeight)
                        {
                            processCharRotation = false;
                            // A height of 0.15 with the centre at Y 0 keeps the collider close to
                            // the ground during the slide.
                            PCollider.height = 0.15f;
                            PCollider.center = new Vector3(PCollider.center.x, 0.0f, PCollider.center.z);
                            PCamera.LookAt.position = new Vector3(PCamera.LookAt.position.x, PCamera.LookAt.position.y - 2.5f, PCamera.LookAt.position.z);

                        }
                    }
                }
            }
        }

        private void roll()
        {
            if (isRolling)
            {
                return;
            }

            if (IsInCover)
            {
                return;
            }

            float horizontal = ControlFreak2.CF2Input.GetAxis("Horizontal");
            float vertical = ControlFreak2.CF2Input.GetAxis("Vertical");
            // A roll with backward input is dropped without changing any state.
            if (vertical < 0f)
            {
                return;
            }

            int side = 0;
            isRolling = true;
            RollingStarted = isRolling;

            // RollSide is 2 or -2 for a forward diagonal right or left, 1 or -1 for a pure
            // sideways roll, and 0 for straight ahead. Sideways rolls also drop aiming and the
            // weapon hold.
            if (horizontal != 0f)
            {
                IsAimed = false;
                IsHoldingWeapon = false;
                if (horizontal < 0f)
                {
                    if (vertical > 0f)
                    {
                        side = -2;
                    }
                    else
                    {
                        side = -1;
                    }
                }
                else if (horizontal > 0f)
                {
                    if (vertical > 0)
                    {
                        side = 2;
                    }
                    else
                    {
                        side = 1;
                    }

                }
            }
            IsInCover = false;
            PAnimator.SetInteger("RollSide", side);

            PAnimator.SetBool("Roll", isRolling);
        }


        private bool isRolling;
        private bool RollingStarted;
        private void waitRoll()
        {
            // The Roll bool is cleared once the Roll state is entered, so it fires once. Until
            // then RollingStarted stays true, which keeps the weapon lowered in WeaponCheck.
            if (isRolling)
            {
                if (currentStateInfoTag(0) == RollHashTag)
                {
                    isRolling = false;
                    PAnimator.SetBool("Roll", isRolling);
                    RollingStarted = false;
                }
                else
                {
                    RollingStarted = true;
                }
            }
        }
        #endregion

        #region "Jump"
        /// <summary>
        /// Variaveis para configurar todos os tipos de pulos do personagem, altura dos pulos para que o personagem possa pular em todos os obstaculos do cenario
        /// </summary>
        private bool isPassingOver = false;
        private bool startedJump;
        private void stepOver()
        {
            if (isPassingOver)
            {
                return;
            }
            bool canStep = checkOrPassOverObstacle();
            if (canStep)
            {
                // Rotation is held and cover is left for the vault. The animator bool named by
                // jumpType starts the jump and is cleared in WaitStepOver.
                processCharRotation = false;
                isPassingOver = canStep;
                PAnimator.SetBool(jumpType, canStep);
                IsInCover = false;
                this.PWController.lefthand.JumpOver();
            }
        }

        /// <summary>
        /// Verifica a altura dos pulos do personagem
        /// </summary>
        /// <returns></returns>
        private bool checkOrPassOverObstacle()
        {
            if (isPassingOver)
            {
                return false;
            }
            RaycastHit hit;
            // The middle and top rays write here, so hit keeps the knee ray's surface.
            RaycastHit aboveHit;
            float maxstepOverDist = 1f;

            float charHeight = PTransform.lossyScale.y;
            float radius = charHeight / 2f;
            setPlayerPoints();
            Vector3 pTop = this.pTop;
            Vector3 pDown = this.pDown;
            Vector3 pMiddle = this.pMiddle;

            if (Physics.Raycast(pDown, PTransform.forward, out hit, maxstepOverDist))
            {
                if (hit.collider == null)
                {
                    return false;
                }
                JumpObject jumpObject = hit.transform.GetComponent<JumpObject>();
                if (jumpObject == null)
                {
                    return false;
                }
                // The enum member name is used directly as an animator bool name in stepOver and
                // as a string in the checks below. Renaming a Jump.Type member therefore needs the
                // animator parameter renamed too.
                string jump = System.Enum.GetName(typeof(Jump.Type), jumpObject.JumpType);
                if (jump.Length > 1)
                {
                    Transform trans = hit.transform;
                    float targetRadius = trans.lossyScale.y / 2f;
                    // The target height is the player's Y plus the difference of half scales.
                    // Example: player scale Y 1 (radius 0.5), obstacle scale Y 1 and player at Y 0
                    // gives 0, and a JumpOver then adds 0.8 to aim for Y 0.8.
                    jumpHeight = radius - targetRadius;
                    jumpHeight = PTransform.position.y + jumpHeight;
                    jumpType = jump;
                    // If the middle ray is free, the obstacle is below chest height and can be
                    // stepped onto or vaulted. If the middle ray is blocked but the top ray is
                    // free, a JumpWall uses the larger 4.6 lift.
                    bool stepCheck = Physics.Raycast(pMiddle, PTransform.forward, out aboveHit, maxstepOverDist);

                    if (!stepCheck && jumpType == "JumpOver")
                    {
                        jumpHeight = jumpHeight + 0.8f;
                        PTransform.forward = -hit.normal;
                        return true;
                    }
                    else if (!stepCheck && jumpType == "StepUp")
                    {
                        jumpHeight = jumpHeight + 0.2f;
                        PTransform.forward = -hit.normal;
                        return true;
                    }

                    bool upperCheck = Physics.Raycast(pTop, PTransform.forward, out aboveHit, maxstepOverDist);
                    if (!upperCheck && stepCheck)
                    {
                        if (jump == "JumpWall")
                        {
                            jumpHeight = jumpHeight + 4.6f;
                            PTransform.forward = -hit.normal;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// verifica qual tipo de pulo do personagem que está sendo usado durante o jogo
        /// </summary>
        private void WaitStepOver()
        {
            // Runs on every frame of the Jump-tagged state. StepUp and JumpWall set startedJump
            // once the clip has begun, other types set it at once, and startedJump then gates
            // gravity in FixedUpdate.
            if (currentStateInfoTag(0) == JumpHashTag)
            {
                ApplyJumpHeight();

                if (!startedJump)
                {
                    if (jumpType == "StepUp" || jumpType == "JumpWall")
                    {
                        float animTime = currentAnimationTime(0);
                        if (animTime > 0)
                        {
                            startedJump = true;
                        }
                    }
                    else
                    {
                        startedJump = true;
                    }

                }
                isPassingOver = true;
                PAnimator.SetBool(jumpType, false);
                StepOverEnd();
            }
        }

        /// <summary>
        /// Aplica a altura do pulo durante o jogo para que o personagem possa voar em cima dos locais e subir se ele estar muito embaixo.
        /// </summary>
        private void ApplyJumpHeight()
        {
            float jheight = jumpHeight;
            float animTime = currentAnimationTime(0);
            if (animTime > 0f)
            {
                // Height is eased in only during the first 10% of the clip. Each frame closes 2%
                // of the remaining gap for JumpWall and 9% for the other types.
                if (animTime < 0.1f)
                {
                    Vector3 targetPosition = new Vector3(PTransform.position.x, jheight, PTransform.position.z);
                    if (jumpType == "JumpWall")
                    {
                        PTransform.position = Vector3.Lerp(PTransform.position, targetPosition, 0.02f);
                    }
                    else
                    {
                        PTransform.position = Vector3.Lerp(PTransform.position, targetPosition, 0.09f);
                    }
                }
            }
        }

        /// <summary>
        /// finaliza a efeito de pulo ou subida para que o personagem possa navegar normal pelo cenario
        /// </summary>
        private void StepOverEnd()
        {
            if (currentStateInfoTag(0) == JumpHashTag)
            {
                float animTime = currentAnimationTime(0);
                // The collider shrinks to 0.15 during the first 30% of the jump. At 60% it is
                // restored, which also ends isPassingOver and hands rotation back.
                if (animTime > 0f && animTime < 0.3f)
                {
                    PCollider.height = 0.15f;
                }

                if (animTime > 0.6f)
                {
                    if (isPassingOver)
                    {
                        isPassingOver = false;
                    }
                    PCollider.height = this.oldColliderHeight;
                    processCharRotation = true;
                }
                Debug.Log("end");
            }
            // The jump button is hidden on every call, which means on every frame of the jump.
            _GameManager.jump_over_button.SetActive(false);
        }
        #endregion

        #region "Pickups"
        private bool isPickingObject;
        [SerializeField]
        private PickObject objectToPickup;
        /// <summary>
        /// Determina o objeto de pickup
        /// </summary>
        /// <param name="obj"></param>
        public void SetPickObject(PickObject obj)
        {
            // While a pickup is in progress new targets are ignored, and passing null does not
            // clear the current one.
            if (isPickingObject)
            {
                return;
            }
            if (obj != null)
            {
                objectToPickup = obj;
            }
        }

        public void PickUPAmmo()
        {
            string pos = "Down";
            // Ammo pickups always use the low pick pose. IsPickupAmmo then lets WaitPickObjectAmmo
            // finish the pickup.
            if (!PAnimator.GetBool("Pick" + pos))
            {
                PAnimator.SetBool("Pick" + pos, true);
            }

            IsPickupAmmo = true;
        }
        /// <summary>
        /// Determina o objeto quando for pegar algo no jogo
        /// </summary>
        private void PickObject()
        {
            if (!CanPickup)
            {
                return;
            }
            string pos = "Down";
            if (objectToPickup != null)
            {
                // PickPosition member names build the animator bools PickDown, PickMiddle and
                // PickUp, the same three that are cleared after a pickup. A new position needs a
                // matching parameter and a matching reset.
                pos = System.Enum.GetName(typeof(PickPosition.Position), objectToPickup.PickPosition);
                if (!PAnimator.GetBool("Pick" + pos))
                {
                    PAnimator.SetBool("Pick" + pos, true);
                }
            }
        }

        /// <summary>
        /// Verifica o tempo para carregar as municoes de algum lugar e atualizar no jogador
        /// </summary>
        private void WaitPickObjectAmmo()
        {
            if (!IsPickupAmmo)
            {
                return;
            }
            if (currentStateInfoTag(0) == PickObjectHashTag)
            {
                IsPickupAmmo = false;
                PAnimator.SetBool("PickDown", false);
                PAnimator.SetBool("PickMiddle", false);
                PAnimator.SetBool("PickUp", false);

                PickUpEnd();
            }
        }

        /// <summary>
        /// Verifica o tempo quando carregar as armas de algum lugar e atualizar no personagem.
        /// </summary>
        private void WaitPickObject()
        {
            if (currentStateInfoTag(0) == PickObjectHashTag)
            {
                isPickingObject = true;
                PAnimator.SetBool("PickDown", false);
                PAnimator.SetBool("PickMiddle", false);
                PAnimator.SetBool("PickUp", false);

                PickUpEnd();
            }
            else
            {
                if (isPickingObject)
                {
                    isPickingObject = false;
                }
            }
        }

        /// <summary>
        /// Verifica o fim para que possa remover o item da cena.
        /// </summary>
        private void PickUpEnd()
        {
            if (currentStateInfoTag(0) == PickObjectHashTag)
            {
                float animTime = currentAnimationTime(0);
                // Items are granted once the pick clip is 42% through. Both WaitPickObjectAmmo and
                // WaitPickObject can call this in the same frame; the second call finds
                // objectToPickup null and grants nothing.
                if (animTime > 0.42f)
                {
                    if (objectToPickup != null && objectToPickup.Type == TObject.Type.Weapon)
                    {
                        // The weapon is unlocked in WeaponManager before the controller
                        // deactivates the others and equips it by Id.
                        WeaponManager.instance.OpenWeapon(objectToPickup.Id);
                        PWController.DeactivateAllWeapons();
                        PWController.PickUpWeapon(objectToPickup.Id);
                        Destroy(objectToPickup.gameObject);
                    }
                    else if (objectToPickup != null)
                    {
                        if (objectToPickup.Type == TObject.Type.BulletBox)
                        {
                            // A box for a weapon that is not yet opened stays in the scene.
                            // CanPickup and objectToPickup are still cleared below, so the box has
                            // to be targeted again.
                            if (WeaponManager.instance.OpenWeapons[objectToPickup.Id])
                            {
                                // Weapons is indexed from zero while OpenWeapons is indexed by the
                                // raw Id, so bullet box Ids are expected to start at 1.
                                PWController.Weapons[objectToPickup.Id - 1].BulletBoxCount++;
                                Destroy(objectToPickup.gameObject);
                            }
                        }
                        if (objectToPickup.Type == TObject.Type.Bandage)
                        {
                            WeaponManager.instance.bandagecount++;
                            Destroy(objectToPickup.gameObject);
                        }
                    }
                    CanPickup = false;
                    objectToPickup = null;
                }
            }
        }
        #endregion

        #region "Heal"
        private bool wasHealing;
        /// <summary>
        /// Caso o personagem use vendas para ativar quando estiver machucado e com pouca vida
        /// </summary>
        public void Heal()
        {
            // wasHealing stays true from the request until the bandage is applied, so repeated G
            // presses do not queue heals.
            if (wasHealing)
            {
                return;
            }

            wasHealing = true;
            IsHealing = true;
        }

        /// <summary>
        /// Verifica o tempo que o player está usando venda e aplica novamente a venda ao player
        /// </summary>
        private void WaitHeal()
        {
            // IsHealing is a request that is cleared once the Heal state on layer 2 is entered.
            // The bandage is applied once, after 53% of that clip.
            if (currentStateInfoTag(2) == HealHashTag)
            {

                IsHealing = false;
                float animTime = currentAnimationTime(2);
                if (animTime > 0.53f)
                {
                    if (wasHealing)
                    {
                        UseBandage();
                    }

                    wasHealing = false;
                    return;
                }
                wasHealing = true;
            }
        }
        /// <summary>
        /// aplica a venda no player quando for utilizar
        /// </summary>
        private void UseBandage()
        {
            // Each bandage restores half of MaxHealth, capped at MaxHealth. Example with MaxHealth
            // 100: 30 becomes 80 and 70 becomes 100.
            Health += (MaxHealth / 2f);
            if (Health > MaxHealth)
            {
                Health = MaxHealth;
            }
        }
        #endregion

        #region "Cheak Weapons"
        /// <summary>
        /// Verifica se pode interagir com alguma arma ou objeto da cena
        /// </summary>
        private void WeaponCheck()
        {
            // The animator Weapon value drops to 0 whenever the player cannot interact or is
            // rolling, sliding, reloading or pushing. It returns to WeaponId afterward.
            if (!canInteract() || currentStateInfoTag(0) == RollHashTag || currentStateInfoTag(0) == SlideHashTag || IsReloading || IsPushing)
            {
                PAnimator.SetInteger("Weapon", 0);
            }
            else
            {
                if (PAnimator.GetInteger("Weapon") != WeaponId)
                {
                    PAnimator.SetInteger("Weapon", WeaponId);
                }
            }
            // IsHoldingWeapon is true only when every check passes and the weapon has a LeftHandIK
            // target. Any failing check sets it false.
            if (WeaponId > 0)
            {
                if (currentStateInfoTag(1) != NoWeaponHashTag)
                {
                    if (!isPickingObject)
                    {
                        if (!isPassingOver)
                        {
                            if (!wasFalling)
                            {
                                if (!IsReloading)
                                {
                                    if (!IsPushing)
                                    {
                                        if (IsGrounded)
                                        {
                                            if (!wasHealing)
                                            {
                                                if (currentStateInfoTag(2) != HealHashTag)
                                                {
                                                    if (!RollingStarted)
                                                    {
                                                        if (currentStateInfoTag(0) != RollHashTag)
                                                        {
                                                            if (currentStateInfoTag(0) != SlideHashTag)
                                                            {
                                                                if (this.PWController.CurrentSelectedWeapon != null)
                                                                {
                                                                    if (this.PWController.CurrentSelectedWeapon.LeftHandIK != null)
                                                                    {
                                                                        IsHoldingWeapon = true;
                                                                    }
                                                                    else
                                                                    {
                                                                        IsHoldingWeapon = false;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    IsHoldingWeapon = false;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                IsHoldingWeapon = false;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            IsHoldingWeapon = false;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        IsHoldingWeapon = false;
                                                    }
                                                }
                                                else
                                                {
                                                    IsHoldingWeapon = false;
                                                }
                                            }
                                            else
                                            {
                                                IsHoldingWeapon = false;
                                            }
                                        }
                                        else
                                        {
                                            IsHoldingWeapon = false;
                                        }
                                    }
                                    else
                                    {
                                        IsHoldingWeapon = false;
                                    }
                                }
                                else
                                {
                                    IsHoldingWeapon = false;
                                }
                            }
                            else
                            {
                                IsHoldingWeapon = false;
                            }
                        }
                        else
                        {
                            IsHoldingWeapon = false;
                        }
                    }
                    else
                    {
                        IsHoldingWeapon = false;
                    }
                }
                else
                {
                    IsHoldingWeapon = false;
                }
            }
            else
            {
                IsHoldingWeapon = false;
            }

            if (PAnimator.GetBool("CantAim") != this.PWController.ReachMinimumDistance)
            {
                PAnimator.SetBool("CantAim", this.PWController.ReachMinimumDistance);
            }
        }

        /// <summary>
        /// Verifica se o personagem pode interagir com algum objeto do cenario e não algo simples de fazer
        /// </summary>
        /// <returns></returns>
        public bool canInteract()
        {
            // Interaction is refused while picking up, vaulting, falling, airborne, healing,
            // sliding or reloading.
            if (isPickingObject || isPassingOver || wasFalling)
            {
                return false;
            }

            if (!this.IsGrounded)
            {
                return false;
            }

            if (wasHealing || IsHealing)
            {
                return false;
            }

            if (currentStateInfoTag(0) == PickObjectHashTag || currentStateInfoTag(2) == HealHashTag || isSliding)
            {
                return false;
            }

            if (IsReloading)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region "Inputs"
        /// <summary>
        /// Verifica o estado do personagem e corta o que for necessario para evitar travamentos do porgama
        /// </summary>
        /// <param name="layer"></param>
        /// <returns></returns>
        private int currentStateInfoTag(int layer)
        {
            // Returns the tag hash of the current state, which is compared with the
            // Animator.StringToHash fields above. Animator states must carry exactly those tag
            // names for the checks to match. Layer 0 is used for locomotion and actions, layer 1
            // for NoWeapon and layer 2 for Heal.
            return this.PAnimator.GetCurrentAnimatorStateInfo(layer).tagHash;
        }

        /// <summary>
        /// verifica o tempo de ativação da animação para o personagem
        /// </summary>
        /// <param name="layer"></param>
        /// <returns></returns>
        private float currentAnimationTime(int layer)
        {
            // normalizedTime is the fraction of the current state played, so 0.5 is halfway
            // through the clip, and it keeps rising past 1 on a looping state. Every threshold in
            // this class (0.1, 0.42, 0.53, 0.65, 0.75) is read against it.
            return this.PAnimator.GetCurrentAnimatorStateInfo(layer).normalizedTime;
        }
        #endregion

        #region "Combat"
        /// <summary>
        /// Chama a a função para o player utilizar arme branca caso ele esteja perto do inimigo.
        /// </summary>
        /// <param name="gm"></param>
        /// <param name="hit"></param>
        public void HitEnemyWithMelee(GameObject gm, RaycastHit hit)
        {
            // Melee damage lands only while the attack input is active or the Attack state is
            // fully playing, not during the transition into it.
            if (IsAttacking || (currentStateInfoTag(0) == AttackHashTag && !PAnimator.IsInTransition(0)))
            {
                this.PWController.MeleeAttack(gm, hit);
            }
        }

        /// <summary>
        /// Mata o personagem e mostra o painel de morte
        /// </summary>
        public void Dead()
        {
            MyDecalRenderers.SharedInstance.bloodEffectsRenderer.DrawDecal(this.transform.position - Vector3.up * .05f, Random.Range(2f, 2.5f), Random.Range(0, 4), Color.red);
            // OnDied subscribers run before the player object is deactivated. Deactivating also
            // stops coroutines running on this object.
            if (PlayerController.OnDied != null)
            {
                PlayerController.OnDied();
            }
            this.gameObject.SetActive(false);
            _GameManager.deadPanel.SetActive(true);
            _GameManager.Deadplayer();
        }
        /// <summary>
        /// Varifica quantos tipos de danos o player e se ele estar com a vida máxima aplica na barra de vida
        /// </summary>
        /// <param name="damage"></param>
        /// <param name="power"></param>
        /// <param name="vec"></param>
        /// <param name="hit"></param>
        /// <param name="attackerPosition"></param>
        /// <param name="bot"></param>
        /// <param name="killer"></param>
        public void ApplyDamage(float damage, float power, Vector3 vec, Vector3 hit, Vector3 attackerPosition, bool bot, string killer)
        {
            // Hits are ignored while the Hit state plays and while IsSaveTime is set.
            if (currentStateInfoTag(0) == HitHashTag)
            {
                return;
            }
            if(IsSaveTime)
            {
                return;
            }
            if (Health > 0f)
            {
                MyDecalRenderers.SharedInstance.bloodEffectsRenderer.DrawDecal(this.transform.position - Vector3.up * .05f, Random.Range(2f, 2.5f), Random.Range(0, 4), Color.red);
                if (armor <= 0)
                {
                    Health -= damage;

                    var dir = -vec;
                    dir = dir + Random.insideUnitSphere * 0.2f;
                    dir.y = 0;
                    dir = dir.normalized;

                    // The hit side is the sign of the world Z of the reversed hit direction, with
                    // a little random jitter. A value of zero keeps the side at 1.
                    float value = dir.z;
                    int getSide = 1;
                    if (value > 0)
                    {
                        getSide = 1;
                    }
                    if (value < 0)
                    {
                        getSide = -1;
                    }
                    if (!PAnimator.GetBool("GetHit"))
                    {
                        if (currentStateInfoTag(0) != HitHashTag)
                        {
                            PAnimator.SetInteger("HitSide", getSide);
                            PAnimator.SetBool("GetHit", true);
                        }
                    }
                    if (Health <= 0f)
                    {
                        Dead();
                    }

                    _damageindicator.AttackFrom(attackerPosition);
                }
                else
                {
                    // While armor is above zero, damage plus a flat 10 comes off armor and Health
                    // is untouched. Example: armor 25 and damage 20 leave armor at -5, so the next
                    // hit reaches Health.
                    armor -= damage + 10;
                }
            }
            else
            {
                // A hit arriving with Health already at or below 0 goes straight to Dead.
                Dead();
            }
        }

        /// <summary>
        /// verifica se o personagem esta recebendo algum dano efetivo no jogo
        /// </summary>
        private void WaitHit()
        {
            // Entering the Hit state cancels grenade, aim, healing, cover, attack and push. It
            // also clears GetHit so the reaction plays once.
            if (currentStateInfoTag(0) == HitHashTag)
            {
                IsHoldingGrenade = false;
                IsAimed = false;
                wasHealing = false;
                wasUncovering = false;
                IsAttacking = false;
                IsInCover = false;
                IsPushing = false;
                processCharRotation = true;
                PAnimator.SetBool("Grenade", false);
                PAnimator.SetBool("StartCover", false);
                PAnimator.SetBool("InCover", false);
                PAnimator.SetBool("GetHit", false);
            }
        }
        #endregion

        IEnumerator PickAxeTimer()
        {
            // AxePick stays true for the whole second, which stops HandleInput from starting a
            // second timer. The pick action fires at the end.
            PAnimator.SetBool("AxePick", true);
            yield return new WaitForSeconds(1f);
            PWController.PickAxeAction();
            PAnimator.SetBool("AxePick", false);
        }
    }

}

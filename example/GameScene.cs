/*
 * Builds the whole playable world in code and then advances it frame by frame. Build resets the
 * engine and creates the objects in a fixed order: the manager objects, the HUD, the player, the
 * cameras, the route and minimap prefabs, the world props, the shop and the bandit camp. It wires
 * each component's references to objects made earlier, installs a physics callback that moves the
 * player, and finally tells the engine the scene is loaded. Small helpers make positioned objects,
 * register prefabs, add box colliders, write non-public fields by reflection and add animator
 * states. Step runs frames, Goto moves the player onto the ground under a named object, and
 * ConnectionTypes collects the node editor's connection declarations.
 */
using System.Collections.Generic;
using System.Reflection;
using MelviTor;
using MelviTor.TrafficSystem;
using NodeEditorFramework;
using uSky;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds the game's scene in code, as the engine loads a scene file, and runs its frames. Art is
    /// blank placeholders; the player's animator gets the plain controller its states need.
    /// </summary>
    public static class GameScene
    {
        /// <summary>
        /// Every reference is assigned only after the object it points to exists, and Engine.Loaded
        /// runs last, after the physics callback is in place, so moving steps around can leave
        /// fields pointing at nothing.
        /// </summary>
        public static void Build()
        {
            // Runs before anything is created, so objects from an earlier Build are not mixed with
            // the new ones.
            Engine.Reset();
            // This one texture and the one clip below are shared by every slot that needs art or
            // sound.
            Texture blank = new Texture { name = "Blank" };
            AudioClip clip = new AudioClip { name = "Sound" };

            // Managers.
            GameObject system = Make("_System");
            WeaponManager weaponManager = system.AddComponent<WeaponManager>();
            // Five entries, one more than the highest weapon id (4) given to the player's weapons
            // below.
            weaponManager.OpenWeapons = new bool[5];
            AIManager aiManager = system.AddComponent<AIManager>();
            system.AddComponent<TeamManager>();
            MissionManager missionManager = system.AddComponent<MissionManager>();
            // The mission's single checkpoint is an unparented object at world (0, 0, -30).
            missionManager._mission = new[] { new MissionManager.Mission { Checkpoint = new[] { Make("Checkpoint", null, 0f, 0f, -30f).transform } } };
            system.AddComponent<MineManager>();
            NotifierManager notifier = system.AddComponent<NotifierManager>();
            // Each notice pairs a lookup key with the text shown; Status prints NoticeText only
            // while its object is active.
            notifier.Notices = new[]
            {
                new NotifierManager.Notice { Key = "Use", Message = "Press E to use" },
                new NotifierManager.Notice { Key = "HelpBomb", Message = "Hold E to plant the bomb" },
                new NotifierManager.Notice { Key = "HelpBomb1", Message = "Press the button to blow it up" }
            };
            GPSManager gps = system.AddComponent<GPSManager>();
            MiniMapManager miniMap = system.AddComponent<MiniMapManager>();
            // The map plane sits 2535 units up, well above everything else in the scene.
            miniMap.mapUI = new MiniMapManager.MapUI { mapPlane = Make("MapPlane", null, 0f, 2535f, 0f).transform };
            PedestrianManager pedestrians = system.AddComponent<PedestrianManager>();
            TransportManager transport = system.AddComponent<TransportManager>();
            WeatherManager weather = system.AddComponent<WeatherManager>();
            AI_Sounds sounds = system.AddComponent<AI_Sounds>();
            sounds.FootstepsConcrete = new[] { clip };
            sounds.FootstepsDirty = new[] { clip };
            sounds.FootstepsForest = new[] { clip };
            sounds.FootstepsGravel = new[] { clip };
            sounds.FootstepsMetal = new[] { clip };
            sounds.FootstepsWood = new AudioClip[0];
            WolfSpawner wolves = system.AddComponent<WolfSpawner>();
            // Prefab returns the object it registers, so the result can be assigned in the same
            // expression.
            wolves.prefabs = Prefab(Make("Wolf"));
            wolves.spawnpos = Make("WolfSpawn", null, 30f, 0f, 30f).transform;
            system.AddComponent<MyDecalRenderers>();

            GameObject sky = Make("Sky");
            sky.AddComponent<uSkyLight>();
            sky.AddComponent<uSkyManager>();
            sky.AddComponent<DistanceCloud>();
            weather.RainInterval = 60f;
            weather.MinRaintTime = 10f;
            weather.MaxRainTime = 20f;
            weather.DefSett = new DefaultWeatherSettings { SunIntensity = 1f, SkyTint = Color.white, Clouds = false };
            // The rain sound starts inactive; it is reachable only through RainSett.SoundObj.
            GameObject rainSound = Make("RainSound");
            rainSound.AddComponent<AudioSource>().clip = clip;
            rainSound.SetActive(false);
            weather.RainSett = new RainWeatherSettings { SunIntensity = 0.3f, SkyTint = new Color(0.5f, 0.5f, 0.6f), Clouds = true, SoundObj = rainSound };

            // HUD.
            GameObject canvas = Make("PlayerCanvas");
            // These HUD parts start hidden under the player canvas; GameManager and the controller
            // receive them below.
            GameObject jumpButton = Make("JumpButton", canvas);
            jumpButton.SetActive(false);
            GameObject explosionButton = Make("ExplosionButton", canvas);
            explosionButton.SetActive(false);
            GameObject damageArrow = Make("DamageArrow", canvas);
            damageArrow.SetActive(false);
            Image bombTimer = Make("BombTimer", canvas).AddComponent<Image>();
            bombTimer.gameObject.SetActive(false);
            // The controller gets both cover buttons as one array: index 0 (cover) starts visible
            // and index 1 (uncover) hidden.
            GameObject[] coverButtons = { Make("CoverButton", canvas), Make("UncoverButton", canvas) };
            coverButtons[1].SetActive(false);
            // The notice text is not under the canvas; NotifierManager and Status both read it
            // through notifier.NoticeText.
            Text notice = Make("Notice").AddComponent<Text>();
            notice.gameObject.SetActive(false);
            notifier.NoticeText = notice;
            GameObject deadPanel = Make("DeadPanel");
            deadPanel.SetActive(false);
            GameObject carCanvas = Make("CarCanvas");
            carCanvas.SetActive(false);

            // Game manager.
            GameObject managerObject = Make("GameManager");
            GameManager manager = managerObject.AddComponent<GameManager>();
            manager.jump_over_button = jumpButton;
            manager.ExplosionBtn = explosionButton;
            manager.deadPanel = deadPanel;
            manager.PlayerCanvas = canvas;
            manager.carCanvas = carCanvas;
            // The horse health bar is the only HUD image GameManager creates here that has no
            // parent.
            manager.HorseHealth = Make("HorseHealth").AddComponent<Image>();

            // Player.
            GameObject player = Make("Player");
            // The tag is set before any component is added, so the player object is already tagged
            // "Player" when they are.
            player.tag = "Player";
            PlayerController controller = player.AddComponent<PlayerController>();
            WeaponController weapons = player.AddComponent<WeaponController>();
            IKHand hand = player.AddComponent<IKHand>();
            // The left-hand IK is fully weighted for both position and rotation; the weapon
            // controller gets it as lefthand further down.
            hand.goal = AvatarIKGoal.LeftHand;
            hand.positionWeight = 1f;
            hand.rotationWeight = 1f;
            AimController aim = player.AddComponent<AimController>();
            player.AddComponent<DamageIndicator>().Indicator = damageArrow.transform;
            WagonDriver driver = player.AddComponent<WagonDriver>();
            Hats hats = player.AddComponent<Hats>();
            // Index 0 is the bare head and stays active; the two hats sit 2 units up and start
            // hidden, so exactly one is shown.
            hats.Hat = new[] { Make("NoHat", player), Make("CowboyHat", player, 0f, 2f, 0f), Make("BowlerHat", player, 0f, 2f, 0f) };
            hats.Hat[1].SetActive(false);
            hats.Hat[2].SetActive(false);
            PlayerKeysController keys = player.AddComponent<PlayerKeysController>();
            keys.Keys = new[] { new KeyConfig { KeyId = 1 }, new KeyConfig { KeyId = 2 } };
            Animator animator = player.AddComponent<Animator>();
            // Each call adds one state per parameter name, all under the given state name and
            // layer. For example, PickObject gains PickDown, PickMiddle and PickUp on layer 0.
            AddStates(animator, "Hit", 0, "GetHit");
            AddStates(animator, "PickObject", 0, "PickDown", "PickMiddle", "PickUp");
            AddStates(animator, "Jump", 0, "JumpOver", "StepUp", "JumpWall");
            AddStates(animator, "Slide", 0, "Slide");
            AddStates(animator, "Roll", 0, "Roll");
            AddStates(animator, "StartCover", 0, "StartCover");
            AddStates(animator, "Cover", 0, "InCover");
            AddStates(animator, "Attack", 0, "Attack");
            AddStates(animator, "Reload", 0, "Reload");
            // Heal is the only state placed on layer 2; every other state goes on layer 0, the
            // layer the physics callback reads.
            AddStates(animator, "Heal", 2, "Heal");
            // The rigidbody, capsule and obstacle are all handed to the WagonDriver later, and the
            // physics callback drives the rigidbody's velocity.
            Rigidbody body = player.AddComponent<Rigidbody>();
            CapsuleCollider capsule = player.AddComponent<CapsuleCollider>();
            // Raising the capsule's centre by 1 keeps its bottom near the object's origin, which
            // the physics callback holds at y 0.
            capsule.center = new Vector3(0f, 1f, 0f);
            NavMeshObstacle obstacle = player.AddComponent<NavMeshObstacle>();
            // The camera looks at this point, 1.8 units up on the player.
            GameObject lookAt = Make("LookAt", player, 0f, 1.8f, 0f);
            aim.Spine = Make("Spine", player, 0f, 1.4f, 0f).transform;
            LineRenderer line = Make("PredictionLine", player).AddComponent<LineRenderer>();
            // The prediction line starts disabled.
            line.enabled = false;
            GameObject rightHand = Make("RightHand", player, 0.3f, 1.2f, 0.3f);
            // One thrown-grenade prefab with its own rigidbody serves as the projectile for both
            // throwable weapons.
            GameObject thrown = Prefab(Make("ThrownGrenade"));
            thrown.AddComponent<Rigidbody>();
            // The order matters: indexes 2 and 3 (Molotov and Grenade) get the projectile just
            // below. The numeric arguments are loaded rounds, magazine size, box count, timeout
            // and damage. For example, the Revolver starts with 6 of 6 loaded and 2 boxes, so
            // Status prints "Revolver 6/2".
            weapons.Weapons = new[]
            {
                Weapon("Revolver", 1, BulletType.Type.Gun, 6, 6, 2, 0.5f, 25, rightHand, blank, clip),
                Weapon("Pickaxe", 2, BulletType.Type.Pick, 0, 0, 0, 1f, 34, rightHand, blank, clip),
                Weapon("Molotov", 3, BulletType.Type.Grenade, 1, 1, 0, 1f, 50, rightHand, blank, clip),
                Weapon("Grenade", 4, BulletType.Type.Grenade, 2, 5, 0, 1f, 50, rightHand, blank, clip)
            };
            weapons.Weapons[2].Projectile = thrown;
            weapons.Weapons[3].Projectile = thrown;
            weapons.lefthand = hand;
            // Control is on from the start; Status lists CanControll among the flags while it
            // holds.
            controller.CanControll = true;
            controller.PCollider = capsule;
            controller.AimController = aim;
            controller.PWController = weapons;
            controller.hats = hats;
            controller.btn_cover = coverButtons;
            controller.fireBtn = Make("FireButton", canvas);
            controller.PredictionLine = line;
            // The driver receives the same rigidbody, collider, obstacle and scripts the player
            // uses, gathered in one struct.
            driver.characterComponents = new WagonDriver.CharacterComponentsWagon
            {
                myRigidbody = body, myCollider = capsule, myNavMeshObstacle = obstacle, _playerController = controller, _wp = weapons, _aim = aim
            };
            // GameManager.instance.player is what Goto moves and what Status reads, so these three
            // must point at this player.
            manager.player = player;
            manager._PlayerController = controller;
            manager._wagonDriver = driver;
            gps.player = player.transform;

            // Cameras.
            GameObject cameraRig = Make("PlayerCamera");
            PlayerCamera playerCamera = cameraRig.AddComponent<PlayerCamera>();
            playerCamera.MCamera = Make("MainCamera", cameraRig).transform;
            playerCamera.LookAt = lookAt.transform;
            playerCamera.AimTarget = Make("AimTarget", cameraRig).transform;
            aim.Target = playerCamera.AimTarget;
            controller.PCamera = playerCamera;
            VehicleCamera vehicleCamera = Make("VehicleCamera").AddComponent<VehicleCamera>();
            // The vehicle camera starts disabled; the transport manager holds both cameras.
            vehicleCamera.enabled = false;
            transport.playerCamera = playerCamera;
            transport.vehicleCamera = vehicleCamera;

            // HUD scripts.
            PlayerGUI gui = Make("HUD", canvas).AddComponent<PlayerGUI>();
            gui.PController = controller;
            gui.Bullets = Make("Bullets", gui.gameObject).AddComponent<Text>();
            gui.Weapon = Make("WeaponIcon", gui.gameObject).AddComponent<RawImage>();
            gui.WeaponBG = Make("WeaponBG", gui.gameObject);
            gui.WeaponBullets = new[] { blank };
            // HealthCircle and fistspt are non-public fields, so they go through the reflection
            // helper instead of plain assignment.
            Set(gui, "HealthCircle", Make("HealthCircle", gui.gameObject).AddComponent<Image>());
            Set(gui, "fistspt", blank);
            PlayerInventory inventory = Make("Inventory", canvas).AddComponent<PlayerInventory>();
            inventory.PController = controller;
            inventory.LockedTexture = new Texture { name = "Locked" };
            inventory.SlotTexture = new Texture { name = "Slot" };
            inventory.SlotTMoveTexture = new Texture { name = "SlotMove" };
            inventory.LeftUpPanel = Make("ItemsPanel", inventory.gameObject);
            inventory.LeftDownPanel = Make("WeaponsPanel", inventory.gameObject);
            inventory.RightUpPanel = Make("DescriptionPanel", inventory.gameObject);
            // The lists are children of their panels, so hiding a panel also hides its list.
            inventory.ItemsList = Make("ItemsList", inventory.LeftUpPanel);
            inventory.WeaponsList = Make("WeaponsList", inventory.LeftDownPanel);
            inventory.SelectedSlotPrefab = Make("SelectedSlot", inventory.ItemsList);
            inventory.ItemDescriptionName = Make("ItemName", inventory.RightUpPanel).AddComponent<Text>();
            inventory.ItemDescription = Make("ItemDescription", inventory.RightUpPanel).AddComponent<Text>();
            inventory.ItemDescriptionImage = Make("ItemImage", inventory.RightUpPanel).AddComponent<RawImage>();
            inventory.SelectAudio = clip;
            // All three inventory panels start hidden.
            inventory.LeftUpPanel.SetActive(false);
            inventory.LeftDownPanel.SetActive(false);
            inventory.RightUpPanel.SetActive(false);
            // The slot prefab carries a RectTransform and three children: Frame, Icon and Count.
            GameObject slot = Make("Slot");
            slot.AddComponent<RectTransform>();
            Make("Frame", slot).AddComponent<RawImage>();
            Make("Icon", slot).AddComponent<RawImage>();
            Make("Count", slot).AddComponent<Text>();
            inventory.SlotPrefab = Prefab(slot);

            // Routes and minimap.
            gps.GPSPointMission = Prefab(Marker("MissionPoint"));
            gps.GPSPointPlayer = Prefab(Marker("PlayerPoint"));
            GameObject end = Make("EndPoint");
            end.AddComponent<EndGPS>();
            // The route end point has a 2×2×2 trigger raised 1 unit, so the box rests on the
            // ground.
            Box(end, new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, 2f), true);
            gps.EndGPS = Prefab(end);
            gps.MissionPath = new List<GameObject>();
            gps.PlayerPath = new List<GameObject>();
            // The icon's label child starts hidden. The same icon object is registered as a prefab
            // and also given directly to the horse's and treasure's minimap items below.
            GameObject icon = Make("Icon");
            icon.AddComponent<MiniMapBtn>()._text = Make("Label", icon).AddComponent<TextMesh>();
            icon.AddComponent<SpriteRenderer>();
            icon.transform.GetChild(0).gameObject.SetActive(false);
            Prefab(icon);
            GameObject playerIcon = Make("PlayerIcon");
            playerIcon.AddComponent<MiniMapBtn>().NotPlayerPath = true;
            playerIcon.AddComponent<SpriteRenderer>();
            // The player's minimap item uses its own icon, marked NotPlayerPath, and sets private
            // AutoShow and UpdatePosition flags.
            MiniMapItem playerItem = player.AddComponent<MiniMapItem>();
            playerItem.Item = Prefab(playerIcon);
            Set(playerItem, "AutoShow", true);
            Set(playerItem, "UpdatePosition", true);

            // World objects, apart from each other.
            GameObject treasure = Make("Treasure", null, 0f, 0f, 8f);
            treasure.AddComponent<TreasureBox>();
            Box(treasure, new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, 2f), true);
            Sprite sprite = new Sprite { name = "Blank" };
            // The pickups' names double as their display names, and all of them share the one
            // blank sprite.
            Pickup("PickWeapon", 8f, 0f, TObject.Type.Weapon, 1, PickPosition.Position.Middle, sprite);
            Pickup("BulletBox", 8f, 8f, TObject.Type.BulletBox, 1, PickPosition.Position.Down, sprite);
            Pickup("Bandage", 8f, -8f, TObject.Type.Bandage, 0, PickPosition.Position.Down, sprite);
            // The grenade box has destroy set to true; the ammo box has it set to false.
            Ammo("GrenadeBox", -8f, 8f, AmmoAdd.Grenade, true);
            Ammo("AmmoBox", -8f, 0f, AmmoAdd.Ammo, false);

            // The obstacle is scaled to (2, 1, 1) at y 0.5, so its solid unit box spans y 0 to 1.
            // Its trigger is also scaled: local size (1, 1.5, 3) becomes (2, 1.5, 3) in the world,
            // so the trigger is larger than the solid box on y and z.
            GameObject jump = Make("Obstacle", null, -8f, 0.5f, -8f);
            jump.transform.localScale = new Vector3(2f, 1f, 1f);
            jump.AddComponent<JumpObject>().JumpType = Jump.Type.JumpOver;
            Box(jump, Vector3.zero, Vector3.one, false);
            Box(jump, new Vector3(0f, 0.25f, 0f), new Vector3(1f, 1.5f, 3f), true);

            // The wall's centre is at half its 1.5 height, so its bottom rests at y 0.
            GameObject wall = Make("CoverWall", null, 0f, 0.75f, -8f);
            wall.transform.localScale = new Vector3(4f, 1.5f, 0.5f);
            Box(wall, Vector3.zero, Vector3.one, false);

            // The rigidbody is on the parent, and the pushable crate is a child raised by half its
            // 2.5 height. PushObject moves the crate through ParentRigidbody.
            GameObject crateBody = Make("CrateBody", null, 16f, 0f, 0f);
            crateBody.AddComponent<Rigidbody>();
            Material defaultMaterial = new Material { name = "Default" };
            GameObject crate = Make("Crate", crateBody, 0f, 1.25f, 0f);
            // The 180° turn also turns the grip children, because their positions are local to the
            // crate.
            crate.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            Box(crate, Vector3.zero, new Vector3(1.5f, 2.5f, 1.5f), false);
            crate.AddComponent<Renderer>().sharedMaterial = defaultMaterial;
            PushObject push = crate.AddComponent<PushObject>();
            push.ParentRigidbody = crateBody.GetComponent<Rigidbody>();
            // The grips sit on the crate's local +z face (half-depth 0.75), 0.5 to either side and
            // 0.25 above the centre.
            push.LeftHandPosition = Make("LeftGrip", crate, 0.5f, 0.25f, 0.75f).transform;
            push.RightHandPosition = Make("RightGrip", crate, -0.5f, 0.25f, 0.75f).transform;

            BuildShop(sprite);

            // The bomb site is at z -16 with a 2-unit trigger. Its fire, timer image and TNT all
            // start hidden; tntObj is a non-public field.
            GameObject bombObject = Make("Bomb", null, 0f, 0f, -16f);
            Box(bombObject, new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, 2f), true);
            SettingBomb bomb = bombObject.AddComponent<SettingBomb>();
            // SetTime is 1, the value the bomb is configured with here.
            bomb.SetTime = 1f;
            bomb.fore = true;
            bomb.fire = Make("BombFire", bombObject);
            bomb.fire.SetActive(false);
            bomb._audio = bombObject.AddComponent<AudioSource>();
            bomb._audio.clip = clip;
            bomb.timerImg = bombTimer;
            GameObject tnt = Make("TNT", bombObject);
            tnt.SetActive(false);
            Set(bomb, "tntObj", tnt);

            // The wigwam's scene object starts hidden, while its target object stays visible.
            GameObject tent = Make("Wigwam", null, 16f, 0f, -8f);
            Box(tent, new Vector3(0f, 1f, 0f), new Vector3(3f, 2f, 3f), true);
            Wigwam wigwam = tent.AddComponent<Wigwam>();
            wigwam.targetobj = Make("Tent", tent);
            wigwam.objforscene = Make("TentScene", tent);
            wigwam.objforscene.SetActive(false);

            // The wagon carries its own 2×2×4 trigger. The handle trigger, 1.5 to the side, is
            // tagged "HandleTrigger".
            GameObject wagon = Make("Wagon", null, -16f, 0f, 16f);
            WagonComponents parts = wagon.AddComponent<WagonComponents>();
            wagon.AddComponent<AIVehicle>();
            wagon.AddComponent<WagonControl>();
            Box(wagon, new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, 4f), true);
            GameObject handle = Make("HandleTrigger", wagon, 1.5f, 0f, 0f);
            handle.tag = "HandleTrigger";
            Box(handle, new Vector3(0f, 1f, 0f), new Vector3(1.5f, 2f, 1.5f), true);
            // The sit point, fall point and camera view are children, so they follow the wagon;
            // the camera view is 6 behind and 3 up.
            parts.sitPoint = Make("SitPoint", wagon, 0f, 1f, 0.5f).transform;
            parts.PlayerFall = Make("PlayerFall", wagon, 3f, 0f, 0f).transform;
            parts.cameraViewSetting = new WagonComponents.CameraViewSetting
            {
                cameraViews = new List<Transform> { Make("WagonView", wagon, 0f, 3f, -6f).transform }, distance = 6f, height = 2.5f, Angle = 15f
            };

            // The horse is tagged "Horse". Its minimap item reuses the shared icon and sets the
            // private OnHorse and UpdatePosition flags.
            GameObject horse = Make("Horse", null, 16f, 0f, 16f);
            horse.tag = "Horse";
            HorseController horseController = horse.AddComponent<HorseController>();
            horseController.spawn = Make("HorseSpawn", horse, 1f, 0f, 0f).transform;
            Box(horse, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 2f), true);
            MiniMapItem horseItem = horse.AddComponent<MiniMapItem>();
            horseItem.Item = icon;
            Set(horseItem, "OnHorse", true);
            Set(horseItem, "UpdatePosition", true);
            Make("Rider", null, 16f, 0f, 14f).AddComponent<Rider3rdPerson>();

            // The treasure's minimap item shows the text "Treasure" and is linked to the
            // pedestrian manager through a private field.
            MiniMapItem treasureItem = treasure.AddComponent<MiniMapItem>();
            treasureItem.Item = icon;
            treasureItem.discription = "Treasure";
            Set(treasureItem, "AutoShow", true);
            Set(treasureItem, "UsingText", true);
            Set(treasureItem, "City", true);
            Set(treasureItem, "_PedManager", pedestrians);

            BuildCamp(aiManager, clip);

            // These demo objects are placed at the corners of a 60-unit square, away from the
            // props near the origin.
            GameObject cube = Make("Cube", null, -30f, 0f, -30f);
            cube.AddComponent<Renderer>().sharedMaterial = defaultMaterial;
            cube.AddComponent<example>();
            cube.AddComponent<SimpleRotate>();
            GameObject orbit = Make("OrbitCamera");
            orbit.AddComponent<OrbitViewer>();

            GameObject character = Make("Character", null, -30f, 0f, 30f);
            character.AddComponent<CustomColorsController>();
            // Body and Head each get their own three materials, named after the part (for example
            // "BodyEye").
            foreach (string part in new[] { "Body", "Head" })
            {
                CustomColors colors = Make(part, character).AddComponent<CustomColors>();
                colors.Eye = new Material { name = part + "Eye" };
                colors.Hair = new Material { name = part + "Hair" };
                colors.Skin = new Material { name = part + "Skin" };
            }
            Make("Ragdoll", null, 30f, 0f, -30f).AddComponent<Ragdol>();

            // What the engine's physics and the clips' root motion do for the player: the locomotion floats
            // move it, the Jump clip lifts it, and otherwise it falls to the ground (y 0) under gravity.
            int jumpTag = Animator.StringToHash("Jump");
            // The callback does nothing while the player is inactive or its body is kinematic, so
            // anything that sets isKinematic stops this movement.
            Engine.OnPhysics = () =>
            {
                if (player.activeInHierarchy && !body.isKinematic)
                {
                    Vector3 position = player.transform.position;
                    // Only layer 0's current state is checked for the Jump tag; Heal on layer 2
                    // never counts as lifted.
                    bool lifted = animator.GetCurrentAnimatorStateInfo(0).tagHash == jumpTag;
                    // The locomotion floats are turned into world space by the player's rotation.
                    // For example, with no rotation and VerticalSpeed 2, the player moves along +z
                    // at 2 units per second.
                    Vector3 velocity = player.transform.rotation * new Vector3(animator.GetFloat("HorizontalSpeed"), 0f, animator.GetFloat("VerticalSpeed"));
                    // While lifted, or at or below the ground, vertical speed is zero; otherwise
                    // it gains -9.81 per step time. For example, from y 1 at rest with a step of
                    // 0.02, the speed becomes -0.1962 and y drops by about 0.0039.
                    velocity.y = lifted || position.y <= 0f ? 0f : body.velocity.y - 9.81f * Time.fixedDeltaTime;
                    body.velocity = velocity;
                    position += velocity * Time.fixedDeltaTime;
                    // Outside a Jump state, y never goes below 0. During a jump it is left
                    // wherever the clips put it.
                    position.y = lifted ? position.y : Mathf.Max(position.y, 0f);
                    player.transform.position = position;
                }
            };
            // This is called only after the physics callback is set, so the callback is in place
            // before the engine is told the scene is loaded.
            Engine.Loaded();
        }

        /// <summary>
        /// Zero or a negative count runs no frames.
        /// </summary>
        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame();
            }
        }

        // Puts the player on the ground at the named object's x and z, as its clips would walk it there.
        public static bool Goto(string name)
        {
            // Returns false without moving anything when no object has that name.
            GameObject target = Values.Find(name);
            if (target == null)
            {
                return false;
            }
            Vector3 position = target.transform.position;
            // Only x and z are copied; y is forced to 0, so an object above the ground still puts
            // the player on the ground.
            GameManager.instance.player.transform.position = new Vector3(position.x, 0f, position.z);
            return true;
        }

        // The node editor's connection types, found as the editor lists them.
        public static List<IConnectionTypeDeclaration> ConnectionTypes()
        {
            List<IConnectionTypeDeclaration> found = new List<IConnectionTypeDeclaration>();
            // Only the assembly that holds PlayerController is searched.
            foreach (System.Type type in typeof(PlayerController).Assembly.GetTypes())
            {
                // The interface itself counts as abstract, so it is skipped; only concrete types
                // are kept.
                if (typeof(IConnectionTypeDeclaration).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    // CreateInstance needs a public parameterless constructor; a type without one
                    // makes this call throw.
                    found.Add((IConnectionTypeDeclaration)System.Activator.CreateInstance(type));
                }
            }
            return found;
        }

        private static void BuildShop(Sprite sprite)
        {
            // The shop has a 4×3×4 trigger; the player's spot sits 0.5 in front of the shop's
            // origin.
            GameObject shopObject = Make("Shop", null, -16f, 0f, 0f);
            Box(shopObject, new Vector3(0f, 1f, 0f), new Vector3(4f, 3f, 4f), true);
            ShopManager shop = shopObject.AddComponent<ShopManager>();
            shop.playerPos = Make("ShopSpot", shopObject, 0f, 0f, 0.5f).transform;
            shop.ShopPanel = Make("ShopPanel");
            shop.MoneyText = Make("Money", shop.ShopPanel).AddComponent<Text>();
            shop.WeaponsRoot = Make("WeaponsRoot", shop.ShopPanel).transform;
            shop.AmmoRoot = Make("AmmoRoot", shop.ShopPanel).transform;
            shop.HatsRoot = Make("HatsRoot", shop.ShopPanel).transform;
            shop.BackBtn = Make("BackButton", shop.ShopPanel);
            shop.notenoughmoneyObj = Make("NotEnoughMoney", shop.ShopPanel);
            shop.Camera = Make("ShopCamera");
            shop.Camera2 = Make("HatsCamera");
            shop.PlayerHats = Make("PlayerHats");
            GameObject preview = Make("PlayerPreview", shop.PlayerHats);
            shop.PlayerClone = preview.AddComponent<Hats>();
            // The preview's hat array mirrors the player's: index 0 is the bare head, and the two
            // hats start hidden.
            shop.PlayerClone.Hat = new[] { Make("NoHat", preview), Make("CowboyHat", preview), Make("BowlerHat", preview) };
            shop.PlayerClone.Hat[1].SetActive(false);
            shop.PlayerClone.Hat[2].SetActive(false);
            shop.PlayerStandIdle = Make("PlayerStandIdle");
            shop.CylinderObj = Make("Cylinder", shopObject);
            shop.SellerAnimator = Make("Seller", shopObject).AddComponent<Animator>();
            // Every shop view starts hidden, including both shop cameras and the player preview.
            foreach (GameObject hidden in new[] { shop.ShopPanel, shop.BackBtn, shop.notenoughmoneyObj, shop.Camera, shop.Camera2, shop.PlayerHats, shop.PlayerStandIdle })
            {
                hidden.SetActive(false);
            }
            // The item template's set button starts hidden, while its buy button stays visible.
            GameObject entry = Make("ShopItem");
            ShopItemUI ui = entry.AddComponent<ShopItemUI>();
            ui.Name = Make("Name", entry).AddComponent<Text>();
            ui.PriceText = Make("Price", entry).AddComponent<Text>();
            ui.img = Make("Image", entry).AddComponent<Image>();
            ui.SetBtn = Make("SetButton", entry);
            ui.SetBtn.SetActive(false);
            ui.BuyBtn = Make("BuyButton", entry);
            shop.Item = Prefab(entry);
            // The item lists and their UI lists start empty.
            shop.ItemWeapons = new List<Item>();
            shop.ItemAmmo = new List<Item>();
            shop.ItemHats = new List<Item>();
            shop.ItemWeaponsUI = new List<GameObject>();
            shop.ItemAmmoUI = new List<GameObject>();
            shop.ItemHatsUI = new List<GameObject>();
            shop._GameSettingsDB = new GameSettings { name = "GameSettings" };
            // Weapons and hats carry an Id, and the ammo entries name their weapon instead. For
            // example, "Revolver Ammo" points to "Revolver" for 20, and the two hats have Ids 1
            // and 2, matching the hat indexes.
            shop._GameSettingsDB.ShopItem.AddRange(new[]
            {
                new Item { name = "Revolver", _ItemType = "Weapon", Id = 1, Price = 100, sptr = sprite },
                new Item { name = "Revolver Ammo", WeaponName = "Revolver", _ItemType = "Ammo", Price = 20, sptr = sprite },
                new Item { name = "Bandage", WeaponName = "Bandage", _ItemType = "Ammo", Price = 10, sptr = sprite },
                new Item { name = "Molotov", WeaponName = "Molotov", _ItemType = "Ammo", Price = 30, sptr = sprite },
                new Item { name = "Cowboy Hat", _ItemType = "Hats", Id = 1, Price = 50, sptr = sprite },
                new Item { name = "Bowler Hat", _ItemType = "Hats", Id = 2, Price = 80, sptr = sprite }
            });
        }

        // The bandit camp, farther than 150 units from the player's start, with its guard points.
        private static void BuildCamp(AIManager aiManager, AudioClip clip)
        {
            // The bandit is built once and registered as the zone's spawn prefab; its capsule is a
            // trigger, raised by 1.
            GameObject fighter = Make("Bandit");
            AI ai = fighter.AddComponent<AI>();
            fighter.AddComponent<EnemyHealth>();
            fighter.AddComponent<UnityEngine.NavMeshAgent>();
            fighter.AddComponent<Animator>();
            fighter.AddComponent<AudioSource>();
            CapsuleCollider capsule = fighter.AddComponent<CapsuleCollider>();
            capsule.center = new Vector3(0f, 1f, 0f);
            capsule.isTrigger = true;
            ai.WeaponGM = Make("Gun", fighter);
            ai.WeaponGM.AddComponent<EnemyShoot>();
            ai.handposleft = Make("LeftHand", fighter, -0.3f, 1.2f, 0.3f);
            ai.handposright = Make("RightHand", fighter, 0.3f, 1.2f, 0.3f);
            // The bandit's team is bad, its idle behaviour is Wander, and its good and bad lists
            // start empty.
            ai.team = AITeam.bad;
            ai.BehType = IdleState.Wander;
            ai.Say = new[] { clip };
            ai.GoodBoy = new List<GameObject>();
            ai.BadBoy = new List<GameObject>();
            // The grenade's Fire child starts hidden, and the prefab goes to the AI.
            GameObject grenade = Make("BanditGrenade");
            grenade.AddComponent<AIGrenade>().Fire = Make("Fire", grenade);
            grenade.transform.GetChild(0).gameObject.SetActive(false);
            ai.GrenadePrefab = Prefab(grenade);

            GameObject campTreasure = Make("CampTreasure");
            campTreasure.AddComponent<TreasureBox>();
            Box(campTreasure, new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, 2f), true);

            // The zone's centre is at z 200. Its 30×4×30 trigger covers z 185 to 215 and x -15 to
            // 15, with its bottom at y 0.
            GameObject camp = Make("BandZone", null, 0f, 0f, 200f);
            Box(camp, new Vector3(0f, 2f, 0f), new Vector3(30f, 4f, 30f), true);
            BandZone zone = camp.AddComponent<BandZone>();
            zone._allAI = new List<GameObject>();
            zone.aiPrefab = Prefab(fighter);
            zone.treasureobj = Prefab(campTreasure);
            // The treasure spawn and the two bandit spawns are children, 8 forward and 3 forward
            // of the centre.
            zone.treasurespawn = Make("TreasureSpawn", camp, 0f, 0f, 8f);
            zone.aispawn = new[] { Make("Spawn", camp, -3f, 0f, 3f).transform, Make("Spawn", camp, 3f, 0f, 3f).transform };
            zone.Savepos = Make("Savepos", camp, 0f, 0f, -10f).transform;
            zone.neartimer = 30f;
            // The two guard points sit at x ±4 and z 192, inside the zone's box. They are
            // unparented and added to the AI manager's list.
            foreach (float x in new[] { -4f, 4f })
            {
                aiManager.posAI.Add(Make("GuardPoint", null, x, 0f, 192f).AddComponent<AIPos>());
            }
        }

        // A new object at a position local to its parent, as the inspector shows it.
        private static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f)
        {
            // With no parent the coordinates are world positions. With a parent, they are set
            // after SetParent, so they are relative to the parent.
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform);
            }
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        private static GameObject Prefab(GameObject go)
        {
            // Registers the object with the engine and returns it unchanged, so calls can be
            // chained.
            Engine.Prefab(go);
            return go;
        }

        private static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
        {
            // The center and size are local, so they scale with the object's transform.
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.center = center;
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        // A private [SerializeField] field, set as the inspector sets it.
        private static void Set(object target, string field, object value)
        {
            // Only instance fields of the runtime type are searched. A wrong name gives a null
            // field, and the SetValue call then throws.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        private static void AddStates(Animator animator, string state, int layer, params string[] parameters)
        {
            foreach (string parameter in parameters)
            {
                // Each parameter name becomes its own state entry on the given layer.
                animator.AddState(parameter, state, layer);
            }
        }

        private static WeaponConfig Weapon(string name, int id, BulletType.Type type, int loaded, int magazine, int boxes, float timeout, int damage, GameObject hand, Texture gui, AudioClip reload)
        {
            // The model is a hidden child of the hand, and its Muzzle and Grip children become the
            // flash position and the left-hand IK target.
            GameObject model = Make(name + "Model", hand);
            model.SetActive(false);
            return new WeaponConfig
            {
                Name = name, WeaponId = id, BulletType = type, BulletsLeft = loaded, MaxBullets = magazine, BulletBoxCount = boxes, ShootTimeout = timeout,
                WeaponGUI = gui, ReloadSound = reload, MuzzleFlashPosition = Make("Muzzle", model), LeftHandIK = Make("Grip", model).transform, Model = model, Damage = damage
            };
        }

        // A route marker: its trigger reaches from the ground to the fixed height of the lines.
        private static GameObject Marker(string name)
        {
            GameObject marker = Make(name);
            marker.AddComponent<GPSPoint>();
            marker.AddComponent<LineRenderer>();
            // The trigger is centred on the marker's origin, so its 4300 height spans 2150 above
            // and 2150 below it.
            Box(marker, Vector3.zero, new Vector3(2f, 4300f, 2f), true);
            return marker;
        }

        private static void Pickup(string name, float x, float z, TObject.Type type, int id, PickPosition.Position position, Sprite sprite)
        {
            // Every pickup stands on the ground with a 2-unit trigger raised by 1.
            GameObject item = Make(name, null, x, 0f, z);
            Box(item, new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, 2f), true);
            PickObject pick = item.AddComponent<PickObject>();
            pick.Type = type;
            pick.Id = id;
            pick.PickPosition = position;
            pick.Name = name;
            pick.Texture = sprite;
        }

        private static void Ammo(string name, float x, float z, AmmoAdd type, bool destroy)
        {
            GameObject box = Make(name, null, x, 0f, z);
            Box(box, new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, 2f), true);
            AmmoBox ammo = box.AddComponent<AmmoBox>();
            ammo.type = type;
            // destroy is a non-public field of AmmoBox, written by reflection.
            Set(ammo, "destroy", destroy);
        }
    }
}

/*
 * Checks the player controller against held keys and mouse input: movement and its animator
 * values, aiming, firing and reloading, the pick, grenades, cover, pushing, sliding, rolling,
 * vaulting, healing, damage and the HUD. Tests set input with Input.Hold or Hold, advance frames,
 * and then read the controller, its animator and the weapons PWController holds. Weapon 1 fires
 * and reloads six rounds, weapon 2 swings as the pick, and weapon 4 throws grenades. A weapon has
 * to be picked up with PickUpWeapon before it aims or fires.
 */
using MelviTor;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PlayerTests : SceneTest
    {
        [Fact]
        public void WalkAndTurnFollowTheInput()
        {
            Step();
            Input.Hold(KeyCode.W);
            Input.Hold(KeyCode.D);
            Input.SetMouse(1f, 0f);
            Step(10);
            Assert.True(Player.CurrentSpeed > 0.3f);
            Assert.True(Player.CurrentHorizontalSpeed > 0.3f);
            Assert.True(Player.TurnRate > 0.5f);
            // The animator gets the same three values the controller holds.
            Assert.Equal(Player.CurrentSpeed, Player.PAnimator.GetFloat("VerticalSpeed"));
            Assert.Equal(Player.CurrentHorizontalSpeed, Player.PAnimator.GetFloat("HorizontalSpeed"));
            Assert.Equal(Player.TurnRate, Player.PAnimator.GetFloat("TurnRate"));
            Assert.True(Player.transform.position.z > 0f);

            // Opening the inventory takes control away and sets the speed and turn values in the
            // animator to zero.
            Hold(KeyCode.I);
            Step();
            Assert.False(Player.CanControll);
            Assert.Equal(0f, Player.PAnimator.GetFloat("VerticalSpeed"));
            Assert.Equal(0f, Player.PAnimator.GetFloat("TurnRate"));
        }

        [Fact]
        public void AimFireAndReloadTheRevolver()
        {
            Step();
            // Before any weapon is picked up, aim and fire do nothing: the player does not aim and
            // the magazine still holds 6.
            Run("aim+fire 3");
            Assert.False(Player.IsAimed);
            Assert.Equal(6, Weapon(1).BulletsLeft);
            Input.Hold(KeyCode.Mouse1);

            Player.PWController.PickUpWeapon(1);
            Step(2);
            Assert.True(Player.IsAimed);
            Assert.True(Player.AimController.Active);
            Assert.True(Player.PCamera.IsAimed);

            // A held trigger fires one round, 6 to 5, and a second hold fires one more, so holding
            // does not repeat the shot.
            Hold(KeyCode.Mouse0, 20);
            Assert.Equal(5, Weapon(1).BulletsLeft);
            Hold(KeyCode.Mouse0, 10);
            Assert.Equal(4, Weapon(1).BulletsLeft);

            // The reload takes 2 s and one box, however long Fire1 is held meanwhile.
            Weapon(1).BulletsLeft = 0;
            Hold(KeyCode.Mouse0, 50);
            Assert.Equal(0, Weapon(1).BulletsLeft);
            // The magazine stays at 0 while fire is held, then fills to 6, with the box count down
            // from 2 to 1.
            Step(60);
            Assert.Equal(6, Weapon(1).BulletsLeft);
            Assert.Equal(1, Weapon(1).BulletBoxCount);
        }

        [Fact]
        public void AShotHurtsTheFighterInLine()
        {
            Place(0f, 190f);
            Player.PWController.PickUpWeapon(1);
            Step(3);
            EnemyHealth enemy = Object.FindObjectOfType<EnemyHealth>();
            // With the fighter moved into line at z 196, six units ahead of the player at 190, one
            // shot leaves its health at 75.
            enemy.transform.position = new Vector3(0f, 0f, 196f);
            Hold(KeyCode.Mouse0);
            Assert.Equal(75, enemy.Health);
        }

        [Fact]
        public void ThePickSwingsWithoutAimingAndNothingFiresIntoAWall()
        {
            Place(0f, 190f);
            Player.PWController.PickUpWeapon(2);
            Step(3);
            EnemyHealth enemy = Object.FindObjectOfType<EnemyHealth>();
            // The agent is switched off so the fighter stays at 191.2, 1.2 ahead of the player and
            // within the pick's reach.
            enemy.GetComponent<NavMeshAgent>().enabled = false;
            enemy.transform.position = new Vector3(0f, 0f, 191.2f);
            // Aim is refused with the pick, while fire starts the AxePick animation, and the swing
            // leaves the fighter's health at 66.
            Hold(KeyCode.Mouse1);
            Assert.False(Player.IsAimed);
            Hold(KeyCode.Mouse0);
            Assert.True(Player.PAnimator.GetBool("AxePick"));
            Step(50);
            Assert.Equal(66, enemy.Health);

            // Placed at the low wall the cover test uses, the player fires weapon 1 and spends no
            // round: all 6 stay.
            Place(0f, -7.4f, 180f);
            Player.PWController.PickUpWeapon(1);
            Step();
            Hold(KeyCode.Mouse0, 5);
            Assert.Equal(6, Weapon(1).BulletsLeft);
        }

        [Fact]
        public void AFullMagazineIsNotReloaded()
        {
            Player.PWController.PickUpWeapon(1);
            Step();
            Hold(KeyCode.R);
            Step(3);
            // A reload with a full magazine spends no box. At 3 rounds a reload spends one box and
            // fills the magazine to 6.
            Assert.Equal(2, Weapon(1).BulletBoxCount);
            Weapon(1).BulletsLeft = 3;
            Hold(KeyCode.R);
            Step(100);
            Assert.Equal(1, Weapon(1).BulletBoxCount);
            Assert.Equal(6, Weapon(1).BulletsLeft);
        }

        [Fact]
        public void AGrenadeLeavesAlongThePredictedArc()
        {
            Player.PWController.PickUpWeapon(4);
            // Firing without aiming throws nothing.
            Run("fire 10");
            Assert.Null(Find("ThrownGrenade(Clone)"));
            Input.Hold(KeyCode.Mouse1);
            Step(3);
            Assert.True(Player.IsHoldingGrenade);
            Assert.True(Player.PredictionLine.enabled);
            // While aiming, the prediction line has more than ten points and runs forward in z.
            Assert.True(Player.PredictionLine.positionCount > 10);
            Vector3 first = Player.PredictionLine.GetPosition(0);
            Vector3 later = Player.PredictionLine.GetPosition(10);
            Assert.True(later.z > first.z);

            Hold(KeyCode.Mouse0, 6);
            GameObject grenade = Find("ThrownGrenade(Clone)");
            Assert.NotNull(grenade);
            // The grenade leaves with the velocity the line was drawn from, and weapon 4 is left
            // with 1.
            Near(Player.GetStartingVelocity(), grenade.GetComponent<Rigidbody>().velocity);
            Assert.Equal(1, Weapon(4).BulletsLeft);
        }

        [Fact]
        public void CoverAtALowWallCrouchesAndSwapsTheButtons()
        {
            // At the low wall, X takes cover crouched, facing -z, and swaps which cover button
            // shows. S leaves cover and swaps the buttons back.
            Place(0f, -7.4f, 180f);
            Step();
            Hold(KeyCode.X);
            Assert.True(Player.IsInCover);
            Assert.True(Player.IsCrouched);
            Near(new Vector3(0f, 0f, -1f), Player.transform.forward);
            Assert.False(Player.btn_cover[0].activeSelf);
            Assert.True(Player.btn_cover[1].activeSelf);
            Step(5);
            Hold(KeyCode.S);
            Assert.False(Player.IsInCover);
            Assert.True(Player.btn_cover[0].activeSelf);
            Assert.False(Player.btn_cover[1].activeSelf);
        }

        [Fact]
        public void WalkingIntoTheCratePushesIt()
        {
            PushObject crate = Get<PushObject>("Crate");
            Place(16f, -1.6f);
            Step();
            Input.Hold(KeyCode.W);
            Step(8);
            Assert.True(Player.IsPushing);
            Vector3 velocity = crate.ParentRigidbody.velocity;
            // The crate moves forward in z faster than 0.3 but no faster than 0.9 overall, and the
            // hands' IK goals sit on the crate's hand positions.
            Assert.True(velocity.z > 0.3f && velocity.magnitude <= 0.9f);
            Near(crate.LeftHandPosition.position, Player.PAnimator.GetIKPosition(AvatarIKGoal.LeftHand));
            Near(crate.RightHandPosition.position, Player.PAnimator.GetIKPosition(AvatarIKGoal.RightHand));
        }

        [Fact]
        public void APushObjectWithItsOwnRigidbodyLogsTheError()
        {
            // A Rigidbody on the crate itself makes the next step log this error.
            Find("Crate").AddComponent<Rigidbody>();
            Step();
            Assert.Contains("You should not use rigidbody component to this object.", Log.ToString());
        }

        [Fact]
        public void ASlideLowersTheColliderAndCameraThenRestoresThem()
        {
            float lookAt = Player.PCamera.LookAt.position.y;
            Input.Hold(KeyCode.W);
            Step(60);
            // Space is pressed at a speed of at least 1.3. During the slide the collider is 0.15
            // high and the camera's look point is 2.5 lower; 35 steps later both are back, with
            // height 2.
            Assert.True(Player.CurrentSpeed >= 1.3f);
            Hold(KeyCode.Space);
            Step(10);
            Assert.Equal(0.15f, Player.PCollider.height);
            Assert.Equal(lookAt - 2.5f, Player.PCamera.LookAt.position.y, 3);
            Step(35);
            Assert.Equal(2f, Player.PCollider.height);
            Assert.Equal(lookAt, Player.PCamera.LookAt.position.y, 3);
        }

        [Fact]
        public void ARollPicksItsSideAndABackwardRollIsRefused()
        {
            Step();
            // A roll backward is refused, and a roll to the right sets RollSide 1.
            Run("S+Space");
            Assert.False(Player.PAnimator.GetBool("Roll"));
            Step(20);

            Run("D+Space");
            Assert.Equal(1, Player.PAnimator.GetInteger("RollSide"));
            Assert.True(Player.PAnimator.GetBool("Roll"));
        }

        [Fact]
        public void AVaultLiftsThePlayerTowardTheObstaclesHeight()
        {
            Place(-8f, -6.8f, 180f);
            Step(2);
            // Standing before the obstacle shows the jump-over button. E then enters a Jump-tagged
            // state that lifts y into 0.1 to 0.8, hides the button and faces -z, and y is back to
            // 0 afterward.
            Assert.True(GameManager.instance.jump_over_button.activeSelf);
            Hold(KeyCode.E);
            Step(4);
            Assert.True(Player.PAnimator.GetCurrentAnimatorStateInfo(0).tagHash == Animator.StringToHash("Jump"));
            Assert.InRange(Player.transform.position.y, 0.1f, 0.8f);
            Assert.False(GameManager.instance.jump_over_button.activeSelf);
            Near(new Vector3(0f, 0f, -1f), Player.transform.forward);
            Step(100);
            Assert.Equal(0f, Player.transform.position.y);

            // A wall that the chest ray meets and the top ray clears is jumped, facing it.
            Run("set Obstacle JumpType JumpWall");
            Run("set Obstacle localScale 2,2.5,1");
            Run("set Obstacle position -8,1.25,-8");
            Place(-8f, -6.8f, 180f);
            Step(2);
            Hold(KeyCode.E);
            Assert.True(Player.PAnimator.GetBool("JumpWall"));
            Near(new Vector3(0f, 0f, -1f), Player.transform.forward);
        }

        [Fact]
        public void HealingGivesBackHalfOfMaxHealthButNoMore()
        {
            Step();
            Player.Health = 30f;
            Hold(KeyCode.G);
            Step(40);
            // A heal adds half of max health, so 30 + 50 = 80. A second heal from 80 would reach
            // 130 but stops at 100.
            Assert.Equal(80f, Player.Health);
            Step(20);
            Hold(KeyCode.G);
            Step(40);
            Assert.Equal(100f, Player.Health);
        }
    
        [Fact]
        public void DamageTakesArmorFirstThenHealthThenTheLife()
        {
            Step();
            Player.armor = 25f;
            // The first 20 falls wholly on the armor, leaving it at -5 with health still 100; with
            // armor below zero, the next 20 comes off health.
            Player.ApplyDamage(20f, 1f, Vector3.forward, Vector3.zero, new Vector3(0f, 0f, 5f), true, "test");
            Assert.Equal(-5f, Player.armor);
            Assert.Equal(100f, Player.Health);

            Player.ApplyDamage(20f, 1f, Vector3.forward, Vector3.zero, new Vector3(0f, 0f, 5f), true, "test");
            Assert.Equal(80f, Player.Health);
            // A hit from (0, 0, 5) gives HitSide -1 and shows the damage arrow at 0 degrees, and
            // the arrow hides again within 60 steps.
            Assert.Equal(-1, Player.PAnimator.GetInteger("HitSide"));
            Assert.True(Player.PAnimator.GetBool("GetHit"));
            Transform arrow = Find("DamageArrow").transform;
            Assert.True(arrow.gameObject.activeSelf);
            Assert.Equal(0f, arrow.localRotation.eulerAngles.z, 1);
            Step(60);
            Assert.False(arrow.gameObject.activeSelf);

            Player.Health = 10f;
            // A hit larger than the health left deactivates the player and shows the dead panel.
            Player.ApplyDamage(20f, 1f, Vector3.forward, Vector3.zero, Vector3.zero, true, "test");
            Assert.False(Player.gameObject.activeSelf);
            Assert.True(GameManager.instance.deadPanel.activeSelf);
            Assert.True(GameManager.OnDeadPlayer);
        }

        [Fact]
        public void TheHudShowsRoundsAndHealth()
        {
            PlayerGUI gui = Get<PlayerGUI>("HUD");
            // Until there is a player controller, the HUD waits for one.
            gui.PController = null;
            Player.gameObject.SetActive(false);
            Step();
            Player.gameObject.SetActive(true);
            Step();
            // Without a weapon the rounds text is hidden. With weapon 1 it reads "6 / 12", and 75
            // health fills the circle to 0.75; a NoWeapon bullet type hides the text again.
            Assert.False(gui.Bullets.enabled);
            Player.PWController.PickUpWeapon(1);
            Player.Health = 75f;
            Step();
            Assert.True(gui.Bullets.enabled);
            Assert.Equal("6 / 12", gui.Bullets.text);
            Assert.Equal(0.75f, Get<UnityEngine.UI.Image>("HealthCircle").fillAmount);
            Weapon(1).BulletType = BulletType.Type.NoWeapon;
            Step();
            Assert.False(gui.Bullets.enabled);
        }
    }
}

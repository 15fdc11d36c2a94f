/*
 * Tests check the open-world systems in the scene: riding the wagon, GPS mission and player
 * routes, minimap icons, weather, the bandit camp, wolf spawning, left-hand IK and the jump
 * button. Each test moves the player with Goto or Place, or sends messages and sets fields by
 * name, then advances steps and checks the state across managers. Timers such as neartimer,
 * neathertime and the rain intervals are shortened first so that events happen within a few dozen
 * steps. Loops step until a state changes, with a cap, so a state that never changes fails the
 * assert instead of hanging.
 */
using MelviTor;
using MelviTor.TrafficSystem;
using uSky;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WorldTests : SceneTest
    {
        [Fact]
        public void TheWagonSeatsThePlayerAndStandsItUp()
        {
            AIVehicle wagon = Get<AIVehicle>("Wagon");
            Goto("HandleTrigger");
            // Holding F at the handle seats the player right away: parented to SitPoint, with
            // movement and collider off.
            Hold(KeyCode.F, 2);
            Assert.True(GameManager.OnWagon);
            Assert.Same(Find("SitPoint").transform, Player.transform.parent);
            Assert.False(Player.enabled);
            Assert.False(Player.PCollider.enabled);
            Step(60);
            // Within 60 steps the seating finishes. The vehicle camera then follows the wagon, the
            // car canvas replaces the player canvas, and the wagon is player-driven.
            Assert.Equal(PlayerWagonStatus.Sit, GameManager.instance._wagonDriver.playerWagonStatus);
            Assert.True(GameManager.instance.OnCar);
            Assert.False(TransportManager.manager.playerCamera.enabled);
            Assert.True(TransportManager.manager.vehicleCamera.enabled);
            Assert.Same(wagon.transform, TransportManager.manager.vehicleCamera.target);
            Assert.True(GameManager.instance.carCanvas.activeSelf);
            Assert.False(GameManager.instance.PlayerCanvas.activeSelf);
            Assert.Equal(VehicleStatus.Player, wagon.vehicleStatus);

            // A mission route is set before leaving, to check later that getting off does not
            // clear it.
            Run("send _System NewPathMission Checkpoint");
            Input.Hold(KeyCode.F);
            // F is held only until the status leaves Sit, for at most 60 steps.
            for (int i = 0; i < 60 && GameManager.instance._wagonDriver.playerWagonStatus == PlayerWagonStatus.Sit; i++)
            {
                Step();
            }
            Input.Release(KeyCode.F);
            // The player steps out to the handle while the clip plays, then gets control back.
            int frames = 0;
            for (; frames < 60 && Player.transform.parent != null; frames++)
            {
                Step();
            }
            // Getting off must take from 40 to 59 steps. Reaching 60 means the player never left
            // SitPoint.
            Assert.InRange(frames, 40, 59);
            Near(Find("HandleTrigger").transform.position, Player.transform.position);
            Assert.Null(Player.transform.parent);
            Assert.True(Player.enabled && Player.PCollider.enabled);
            Assert.True(TransportManager.manager.playerCamera.enabled);
            Assert.False(TransportManager.manager.vehicleCamera.enabled);
            Assert.True(GameManager.instance.PlayerCanvas.activeSelf);
            Assert.False(GameManager.instance.carCanvas.activeSelf);
            // The wagon is left empty but still on, and the mission route stays as a single
            // marker.
            Assert.Equal(VehicleStatus.EmptyOn, wagon.vehicleStatus);
            Assert.False(GameManager.OnWagon);
            Assert.Single(GPSManager.instance.MissionPath);
        }

        [Fact]
        public void AMissionRouteIsAChainOfMarkersWithOneEnd()
        {
            Step();
            GPSManager gps = GPSManager.instance;
            Run("send _System NewPathMission Checkpoint");
            GameObject marker = gps.MissionPath[0];
            // The marker sits at the player's X and Z at height 2129. Its line runs to the
            // checkpoint at (0, 0, -30), where the end marker is placed.
            Near(new Vector3(0f, 2129f, 0f), marker.transform.position);
            Near(new Vector3(0f, 2129f, -30f), marker.GetComponent<LineRenderer>().GetPosition(1));
            Assert.True(marker.GetComponent<GPSPoint>().First);
            Near(new Vector3(0f, 0f, -30f), Find("EndPoint(Clone)").transform.position);

            // A rebuild replaces the markers instead of adding to them.
            gps.UpdatePath();
            Assert.Single(gps.MissionPath);
            Assert.NotSame(marker, gps.MissionPath[0]);
            marker = gps.MissionPath[0];
            Step();
            // A step with the player still keeps the same marker.
            Assert.Same(marker, gps.MissionPath[0]);

            Place(5f, -10f);
            Step();
            Assert.Single(gps.MissionPath);
            // Moving the player makes the next step rebuild the marker at (5, -10), and the end
            // marker survives.
            Assert.NotSame(marker, gps.MissionPath[0]);
            Near(new Vector3(5f, 2129f, -10f), gps.MissionPath[0].transform.position);
            Assert.NotNull(Find("EndPoint(Clone)"));
        }

        [Fact]
        public void TheEndMarkerClearsThePlayerRoute()
        {
            Step();
            GPSManager gps = GPSManager.instance;
            Run("send _System NewPathPlayer Bomb");
            Assert.Single(gps.PlayerPath);
            Goto("EndPoint(Clone)");
            // Reaching the end marker clears the player route and removes both of its objects.
            Assert.Empty(gps.PlayerPath);
            Assert.Null(Find("EndPoint(Clone)"));
            Assert.Null(Find("PlayerPoint(Clone)"));
        }

        [Fact]
        public void MinimapIconsFollowAndATapAsksForARoute()
        {
            Step();
            GameObject icon = Find("Icon(Clone)");
            // The treasure's icon is placed at (0, 2540, 8), labelled "Treasure" and registered in
            // the city HUD list.
            Near(new Vector3(0f, 2540f, 8f), icon.transform.position);
            Assert.Equal("Treasure", icon.GetComponent<MiniMapBtn>()._text.text);
            Assert.Contains(icon, Object.FindObjectOfType<PedestrianManager>().CityHudObj);

            MiniMapItem horse = Get<MiniMapItem>("Horse");
            Run("set Horse position 20,0,20");
            Step();
            Assert.True(horse.OnShow);
            Run("set GameManager OnSitHorse true");
            Step();
            // The horse icon hides while the player sits on a horse. After leaving, it takes two
            // steps to show again.
            Assert.False(horse.OnShow);
            Run("set GameManager OnSitHorse false");
            Step(2);
            Assert.True(horse.OnShow);

            Run("send Icon(Clone) OnMouseDown");
            Assert.Single(GPSManager.instance.PlayerPath);
            Assert.Equal(new Vector3(0f, 2540f, 8f), GPSManager.instance.NowPlayerPos);
            Run("send Icon(Clone) OnMouseDown");
            // The first tap builds a route to the icon and the second clears it.
            Assert.Empty(GPSManager.instance.PlayerPath);
        }

        [Fact]
        public void RainComesOnAnEvenRollAndEnds()
        {
            WeatherManager weather = Object.FindObjectOfType<WeatherManager>();
            weather.RainInterval = 0.1f;
            weather.MinRaintTime = 0.2f;
            weather.MaxRainTime = 0.4f;
            // With short intervals, rain must start within 200 steps. It dims the sun to 0.3,
            // shows the cloud dome and plays the rain sound.
            for (int i = 0; i < 200 && !weather.NowRain; i++)
            {
                Step();
            }
            Assert.True(weather.NowRain);
            Assert.Equal(0.3f, Object.FindObjectOfType<uSkyLight>().SunIntensity);
            Assert.True(Object.FindObjectOfType<DistanceCloud>().RenderCloudsDome);
            Assert.True(weather.RainSett.SoundObj.activeSelf);
            // The rain lasts between 0.2 and 0.4, so it must end within 25 steps and restore the
            // sun, sky tint, clouds and sound.
            for (int i = 0; i < 25 && weather.NowRain; i++)
            {
                Step();
            }
            Assert.False(weather.NowRain);
            Assert.Equal(1f, Object.FindObjectOfType<uSkyLight>().SunIntensity);
            Assert.Equal(Color.white, Object.FindObjectOfType<uSkyManager>().SkyTint);
            Assert.False(Object.FindObjectOfType<DistanceCloud>().RenderCloudsDome);
            Assert.False(weather.RainSett.SoundObj.activeSelf);
        }

        [Fact]
        public void TheCampSpawnsWavesAndSetsTheRespawnPoint()
        {
            BandZone camp = Get<BandZone>("BandZone");
            Assert.NotNull(Find("Bandit(Clone)"));
            // The camp starts with bandits and a treasure at (0, 0, 208).
            Near(new Vector3(0f, 0f, 208f), camp.treasure.transform.position);
            camp.neartimer = 0.5f;
            Object.Destroy(camp.treasure);
            // Once the treasure is gone and the short timer runs out, a new one appears and four
            // AI end up deactivated.
            Step(30);
            Assert.NotNull(camp.treasure);
            Assert.Equal(4, AIManager.instance.DeactiveAI.Count);

            Place(0f, 195f);
            Step();
            // The respawn point follows the player's area: (0, 195) saves (0, 0, 190), and the
            // origin saves (0, 0, -30).
            Assert.Equal(new Vector3(0f, 0f, 190f), SaveManager.LastPosPlayer);
            Place(0f, 0f);
            Step();
            Assert.Equal(new Vector3(0f, 0f, -30f), SaveManager.LastPosPlayer);
        }

        [Fact]
        public void WolvesComeOnlyWhenEveryFlagAllows()
        {
            WolfSpawner wolves = WolfSpawner.instance;
            // Only weapon slot 1 is open, and the player has fallen. Inside the city no wolf
            // comes, but the timer still resets to a value from 120 to 479.
            Run("set WeaponManager OpenWeapons false,true,false,false,false");
            Run("set GameManager OnPlayerFall true");
            Run("set GameManager OnCity true");
            wolves.neathertime = 0.1f;
            Step(6);
            Assert.Null(Find("Wolf(Clone)"));
            Assert.InRange(wolves.neathertime, 120f, 479f);

            Run("set GameManager OnCity false");
            wolves.neathertime = 0.1f;
            Step(6);
            // Outside the city the same short timer spawns a wolf at the spawn point.
            Near(wolves.spawnpos.position, Find("Wolf(Clone)").transform.position);
        }

        [Fact]
        public void TheLeftHandIsPinnedToTheWeaponUnlessLocked()
        {
            Player.PWController.PickUpWeapon(1);
            Step(2);
            Transform grip = Weapon(1).LeftHandIK;
            // Two steps after picking up weapon 1, the left-hand IK goal sits on the weapon's
            // grip.
            Near(grip.position, Player.PAnimator.GetIKPosition(AvatarIKGoal.LeftHand));

            // Realod locks the hand for 2 s, JumpOver for 1 s; the first pass after the lock pins it again.
            Locked(Player.PWController.lefthand.Realod, 1f, 90, grip);
            // Different X values make each move displace the grip from where the locked hand was
            // left.
            Locked(Player.PWController.lefthand.JumpOver, 2f, 45, grip);
        }

        /// <summary>
        /// Moving the player during the lock shifts the grip. A gap of over 0.5 shows the hand is
        /// not following, and 15 more steps must pin it again.
        /// </summary>
        private static void Locked(System.Action lockHand, float x, int lockedFrames, Transform grip)
        {
            lockHand();
            Player.transform.position = new Vector3(x, 0f, 0f);
            Step(lockedFrames);
            Assert.True(Vector3.Distance(grip.position, Player.PAnimator.GetIKPosition(AvatarIKGoal.LeftHand)) > 0.5f);
            Step(15);
            Near(grip.position, Player.PAnimator.GetIKPosition(AvatarIKGoal.LeftHand));
        }

        [Fact]
        public void TheJumpButtonShowsOnlyInsideTheObstaclesTrigger()
        {
            Place(-8f, -9.2f);
            Step(2);
            // At (-8, -9.2) the player is inside the obstacle trigger. At (-8, -12) the player is
            // outside and the button hides.
            Assert.True(GameManager.instance.jump_over_button.activeSelf);
            Place(-8f, -12f);
            Step(2);
            Assert.False(GameManager.instance.jump_over_button.activeSelf);
        }
    }
}

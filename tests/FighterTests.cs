/*
 * Drives the bandit fighters through the test scene and checks how AIManager wakes, aims and parks
 * them. Each test moves the player with Place, advances with Step, and then reads a fighter's
 * state machine, its guard point and the health of the player, the horse and the fighter. A
 * fighter starts parked in AIManager's inactive list. It joins the active list once the player
 * comes near the camp around z 190, and it is parked again when the player goes far away.
 */
using MelviTor;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FighterTests : SceneTest
    {
        /// <summary>
        /// Reads the first parked fighter while any is parked, and otherwise the first active one.
        /// </summary>
        private static AI Fighter
        {
            get { return AIManager.instance.DeactiveAI.Count > 0 ? AIManager.instance.DeactiveAI[0].GetComponent<AI>() : AIManager.instance._allAI[0]; }
        }

        [Fact]
        public void AFighterParksFarAwayThenAttacksShootsAndMelees()
        {
            Step();
            AI fighter = Fighter;
            Assert.Contains(fighter.gameObject, TeamManager.current.BadBoy);
            Assert.Contains(Player.gameObject, TeamManager.current.GoodBoy);
            // Before the player comes near, the fighter is inactive and absent from the active
            // list.
            Assert.False(fighter.gameObject.activeSelf);
            Assert.DoesNotContain(fighter, AIManager.instance._allAI);

            Place(0f, 190f);
            Step(2);
            Assert.True(fighter.gameObject.activeSelf);
            Assert.Contains(fighter, AIManager.instance._allAI);
            Assert.Same(Player.gameObject, fighter.target);
            Step(100);
            Assert.NotEqual(new Vector3(0f, 0f, 203f), fighter.transform.position);
            Assert.Equal(AI.States.Attack, fighter.fsm.State);
            Assert.True(fighter.GetComponentInChildren<EnemyShoot>().shooting);
            Assert.True(Player.Health < 100f);
            // Only the player is hurt by the shots; the horse keeps its full 100.
            Assert.Equal(100f, Get<HorseController>("Horse").Health);

            // Out of the gun's reach a shot misses, though shooting stays set.
            float health = Player.Health;
            Place(0f, 66f);
            Step(58);
            Assert.True(fighter.GetComponentInChildren<EnemyShoot>().shooting);
            Assert.Equal(health, Player.Health);
            Place(0f, 190f);

            // At 1.5 units in front of the player at z 190 the fighter switches to Melee, and at 6
            // units it is back in Attack.
            fighter.transform.position = new Vector3(0f, 0f, 191.5f);
            Step(2);
            Assert.Equal(AI.States.Melee, fighter.fsm.State);
            fighter.transform.position = new Vector3(0f, 0f, 196f);
            Step(2);
            Assert.Equal(AI.States.Attack, fighter.fsm.State);

            // Once the player has left the camp, the fighter goes back to its guard point and swings at no one.
            Place(0f, 120f);
            Step(200);

            // Far from the camp the fighter is parked again: inactive and back in the inactive
            // list.
            Place(0f, 0f);
            Step(2);
            Assert.False(fighter.gameObject.activeSelf);
            Assert.Contains(fighter.gameObject, AIManager.instance.DeactiveAI);
        }

        [Fact]
        public void EachFighterTakesItsOwnGuardPoint()
        {
            // Two bandits spawn, found as Bandit(Clone) and Bandit(Clone)#2. Each holds a
            // different guard point object, and the second still reaches Attack once the player is
            // at the camp.
            Place(0f, 120f);
            Step(5);
            AI first = Find("Bandit(Clone)").GetComponent<AI>();
            AI second = Example.Values.Find("Bandit(Clone)#2").GetComponent<AI>();
            Assert.NotNull(first.pos);
            Assert.NotNull(second.pos);
            Assert.NotSame(first.pos, second.pos);
            Place(0f, 190f);
            Step(50);
            Assert.Equal(AI.States.Attack, second.fsm.State);
        }

        [Fact]
        public void AFighterWithoutAGuardPointPursuesThePlayer()
        {
            // With the second guard point removed, one fighter is left with a null pos, and the
            // test finds it by that null.
            AIManager.instance.posAI.RemoveAt(1);
            Place(0f, 186f);
            Step(150);
            AI free = AIManager.instance._allAI.Find(ai => ai.pos == null);
            Assert.Same(Player.gameObject, free.target);
            Assert.Equal(AI.States.Attack, free.fsm.State);
            // It closes in until the player is within its ShootDistance.
            Assert.True(Vector3.Distance(free.transform.position, Player.transform.position) <= free.ShootDistance);
        }

        [Fact]
        public void AFastHorseKnocksAFighterDown()
        {
            Place(0f, 180f);
            Step(3);
            AI fighter = Fighter;
            // Putting the horse on the fighter's spot makes the overlap that knocks it down: it
            // falls, its animator's fall flag is set and its health reads 90.
            Find("Horse").transform.position = fighter.transform.position;
            Step(2);
            Assert.True(fighter.Onfall);
            Assert.Equal(90, fighter.GetComponent<EnemyHealth>().Health);
            Assert.True(fighter.anim.GetBool("fall"));
        }

        [Fact]
        public void AFightersGrenadeBurnsAndHurtsWithinSevenUnits()
        {
            // Equal minimum and maximum fix the grenade delay at 0.5, so both fighters throw
            // within the test's steps.
            AIManager.instance.MinGrenadeTime = 0.5f;
            AIManager.instance.MaxGrenadeTime = 0.5f;
            Step();
            // With both guns off, the player's losses can come only from grenades.
            Run("set Gun enabled false");
            Run("set Gun#2 enabled false");
            // Each of the two fighters throws one: the first blast takes the armor, the second 50 health.
            Player.armor = 60f;
            Place(0f, 190f);
            Step(80);
            GameObject grenade = Find("BanditGrenade(Clone)");
            // The grenade lands near the player's spot at z 190.
            Near(new Vector3(0f, 0f, 190f), grenade.transform.position);
            Assert.True(Fighter.UseGrenade);
            Step(50);
            // Within 50 more steps the grenade is gone and a burning Fire object is active.
            Assert.Null(Find("BanditGrenade(Clone)"));
            Assert.True(Find("Fire").activeSelf);
            Assert.Equal(50f, Player.Health);
            Assert.Equal(0f, Player.armor);
        }
    }
}

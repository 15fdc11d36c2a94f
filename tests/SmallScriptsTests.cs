/*
 * Tests check small scene scripts one by one: material tint, spinning, an orbiting camera,
 * character colours, node-editor types, footstep lookup and the ragdoll reference. Each test reads
 * the scene objects directly or sends messages by name, then compares the result with exact
 * expected values.
 */
using System.Linq;
using Example;
using MelviTor;
using NodeEditorFramework;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SmallScriptsTests : SceneTest
    {
        [Fact]
        public void TintGivesTheCubeItsOwnRedMaterial()
        {
            // The cube's material must be its own red instance, not the white material the crate
            // shares.
            Renderer cube = Get<Renderer>("Cube");
            Assert.Equal(Color.red, cube.sharedMaterial.color);
            Assert.Equal(Color.white, Get<Renderer>("Crate").sharedMaterial.color);
            Assert.NotSame(Get<Renderer>("Crate").sharedMaterial, cube.sharedMaterial);
        }

        [Fact]
        public void SpinTurnsDegPerSecAroundY()
        {
            Step(50);
            // After 50 steps the cube's Y angle is 90 degrees, checked to one decimal place.
            Assert.Equal(90f, Find("Cube").transform.eulerAngles.y, 1);
        }

        [Fact]
        public void OrbitCirclesTheTargetLookingAtIt()
        {
            OrbitViewer orbit = Get<OrbitViewer>("OrbitCamera");
            // The orbit centre is the cube at (-30, 1, -30). The camera starts 3 units along +Z
            // from it.
            Run("send OrbitCamera SetTransform Cube");
            Vector3 point = new Vector3(-30f, 1f, -30f);
            Near(point + new Vector3(0f, 0f, 3f), orbit.transform.position, 0.05f);
            Step(49);
            Vector3 offset = orbit.transform.position - point;
            // After 49 steps the radius is still 3, and the offset has turned 20 degrees away from
            // +Z.
            Assert.Equal(3f, offset.magnitude, 3);
            Assert.Equal(20.0, System.Math.Acos(Vector3.Dot(Vector3.forward, offset.normalized)) * 180.0 / System.Math.PI, 1);
            // Facing opposite to the offset means the camera looks straight at the centre.
            Near(offset.normalized * -1f, orbit.transform.forward);

            // A target set beforehand is placed on the first frame.
            OrbitViewer preset = new GameObject("Preset").AddComponent<OrbitViewer>();
            preset.Target = Find("Cube").transform;
            preset.OrbitEnabled = true;
            Step();
            // One step is enough to move a preset orbiter onto its 3-unit circle.
            Assert.Equal(3f, (preset.transform.position - point).magnitude, 3);
        }

        [Fact]
        public void CharacterColoursReachEveryGatheredPart()
        {
            // The controller gathers its two colourable parts during the first step, so the count
            // is read after it.
            Step();
            CustomColorsController controller = Get<CustomColorsController>("Character");
            Assert.Equal(2, controller.ColorizableObjects.Count);
            // Each message takes R G B values, and every gathered part must receive all three
            // colours.
            Run("send Character SetEyeColor 0 1 0");
            Run("send Character SetHairColor 1 0 0");
            Run("send Character SetSkinColor 0 0 1");
            Assert.All(controller.ColorizableObjects, part => Assert.Equal(new Color(0f, 1f, 0f), part.Eye.color));
            Assert.All(controller.ColorizableObjects, part => Assert.Equal(new Color(1f, 0f, 0f), part.Hair.color));
            Assert.All(controller.ColorizableObjects, part => Assert.Equal(new Color(0f, 0f, 1f), part.Skin.color));
        }

        [Fact]
        public void TheNodeEditorListsTheFloatType()
        {
            // Single throws unless exactly one connection type is declared.
            IConnectionTypeDeclaration type = GameScene.ConnectionTypes().Single();
            Assert.Equal("Float", type.Identifier);
            Assert.Equal(typeof(float), type.Type);
            Assert.Equal(Color.cyan, type.Color);
            Assert.Equal("Textures/In_Knob.png", type.InKnobTex);
            Assert.Equal("Textures/Out_Knob.png", type.OutKnobTex);
        }

        [Fact]
        public void FootstepsComeFromTheSurfacesList()
        {
            AI_Sounds sounds = AI_Sounds.Instance;
            // Concrete returns the first concrete clip. Surfaces without an entry return null.
            Assert.Same(sounds.FootstepsConcrete[0], sounds.SelectHitAudio("Concrete"));
            Assert.Null(sounds.SelectHitAudio("Wood"));
            Assert.Null(sounds.SelectHitAudio("Gravel"));
        }

        [Fact]
        public void TheGameManagerHoldsTheRagdoll()
        {
            Step();
            // The game manager picks up the ragdoll object within the first step.
            Assert.Same(Find("Ragdoll"), GameManager.instance.ragdoll);
        }
    }
}

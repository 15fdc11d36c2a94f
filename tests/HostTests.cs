/*
 * Checks the text command host that the tests drive with Run. A malformed command answers in one
 * line and runs no frame, and show prints an object's transform followed by each component's
 * fields.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class HostTests : SceneTest
    {
        [Fact]
        public void AWrongCommandSaysSoInOneLineAndRunsNoFrame()
        {
            foreach (string command in new[] { "send Player SetHats", "send Nope Buy", "send Player PickupKey 2 x", "set Player Health abc", "set Player Nope 1", "show Player Nope", "show Nope", "Q 3", "W x", "mouse 1" })
            {
                Assert.DoesNotContain("\n", Run(command));
            }
            // Every command above was refused, so not one frame has run.
            Assert.Equal(0, Time.frameCount);

            // A message its method can't take is not called; the engine logs it and goes on.
            Find("Player").SendMessage("SetHats", "two");
            Assert.Contains("Failed to call Hats.SetHats on Player", Log.ToString());
            Assert.True(Find("NoHat").activeSelf);
        }

        [Fact]
        public void ShowPrintsTheObjectAndWhatItsComponentsKeep()
        {
            Run("send Player PickupKey 2 1");
            string cube = Run("show Cube");
            // One frame of 0.02 s at 90 degrees a second turns the cube by 1.80 degrees, the y
            // shown in its rotation; the Time line confirms that single frame.
            Assert.StartsWith("Cube active=true position=(-30.00, 0.00, -30.00) rotation=(0.00, 1.80, 0.00)", cube);
            Assert.Contains("Renderer enabled=true sharedMaterial=Default (Instance) RGBA(1.000, 0.000, 0.000, 1.000)", cube);
            Assert.Contains("SimpleRotate DegPerSec=90", cube);
            Assert.EndsWith("PlayerKeysController Keys=[{KeyId=1 HasKey=true Quantity=2}, {KeyId=2 HasKey=false Quantity=0}]", Run("show Player PlayerKeysController"));
            Assert.Contains("timeScale=1 deltaTime=0.02 frameCount=1", Run("show Time"));
        }
    }
}

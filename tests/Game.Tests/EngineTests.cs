using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EngineTests : EngineTest
    {
        // FlickerSilent swaps its sprites from a coroutine and an Invoke; the frame loop must drive both,
        // and deactivating it must cancel the pending Invoke.
        [Fact]
        public void FrameLoopDrivesCoroutinesAndInvokes()
        {
            var go = new GameObject("flicker");
            go.SetActive(false);
            var renderer = go.AddComponent<SpriteRenderer>();
            var flicker = go.AddComponent<FlickerSilent>();
            flicker.silent = new[] { Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero), Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero) };
            go.SetActive(true);

            StandIn.Engine.Frame();
            Assert.Same(flicker.silent[0], renderer.sprite);
            StandIn.Engine.RunFrames((int)(0.35f / StandIn.Engine.FrameStep));
            Assert.Same(flicker.silent[1], renderer.sprite);
            StandIn.Engine.RunFrames((int)(0.1f / StandIn.Engine.FrameStep));
            Assert.Same(flicker.silent[0], renderer.sprite);

            StandIn.Engine.RunFrames((int)(0.32f / StandIn.Engine.FrameStep));
            Assert.Same(flicker.silent[1], renderer.sprite);
            go.SetActive(false);
            go.SetActive(true);
            StandIn.Engine.RunFrames(20);
            Assert.Same(flicker.silent[1], renderer.sprite);
        }
    }
}

using System;
using System.Collections.Generic;
using EpPathFinding.cs;
using Framework.PathFinding;
using Framework.Tasks;
using TelraNor.StateMachine;
using TypeReferences;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The game's scripts that rest on the outside libraries' stand-ins.
    public class LibraryTests : EngineTest
    {
        static void RunSeconds(float seconds)
        {
            StandIn.Engine.RunFrames((int)Math.Ceiling(seconds / StandIn.Engine.FrameStep) + 1);
        }

        // DOTween: "Ready" slides in, then flies up and is destroyed from OnComplete (after a SetDelay), "Go"
        // appears from an Invoke and scales up, and the banner ends hidden.
        [Fact]
        public void ReadyGoBannerTweensToItsEnd()
        {
            var ready = new GameObject("Ready");
            var readyRect = ready.AddComponent<RectTransform>();
            ready.AddComponent<Image>();
            readyRect.anchoredPosition = new Vector2(800f, 0f);
            var go = new GameObject("Go");
            go.AddComponent<RectTransform>();
            var goImage = go.AddComponent<Image>();
            go.SetActive(false);
            var banner = new GameObject("ReadyGo").AddComponent<RunReadyGo>();
            banner.Ready = ready;
            banner.Go = go;

            banner.StartRunReadyGo();
            RunSeconds(0.5f);
            Assert.Equal(0f, readyRect.anchoredPosition.x, 3);
            RunSeconds(0.8f);
            Assert.True(go.activeSelf);
            RunSeconds(0.8f);
            Assert.True(ready == null);
            Assert.False(go.activeSelf);
            Assert.Equal(1.5f, go.transform.localScale.x, 3);
            RunSeconds(0.5f);
            Assert.Equal(0f, goImage.color.a, 3);
        }

        // Spine: the main-menu figure plays "move" from an Invoke; its Complete handler puts it back on the
        // looping "normal".
        [Fact]
        public void SpineCompleteHandlerReturnsFigureToIdle()
        {
            var figure = StandIn.Placeholders.Spawn<AnimMainController>();
            Spine.AnimationState state = figure.skeleton.AnimationState;

            RunSeconds(2f);
            Assert.Equal("move", state.GetCurrent(0).animation.name);
            RunSeconds(1f);
            Assert.Equal("normal", state.GetCurrent(0).animation.name);
        }

        // TypeReferences: a change-state task turns the state class named in its stored reference into the
        // machine's current state; a name that resolves to no class leaves the machine where it is.
        [Fact]
        public void ChangeStateTaskResolvesStoredStateName()
        {
            var actor = new GameObject("Actor");
            var machine = actor.AddComponent<MachineBehaviour>();
            var task = new GameObject("Task").AddComponent<ChangeStateTask>();
            Battle.Set(task, "_machine", machine);

            Battle.Set(task, "_stateType", new ClassTypeReference("TelraNor.StateMachine.EmptyState, Game"));
            task.Begin();
            Assert.True(machine.IsInEmptyState());
            Assert.True(task.IsCompleted);

            machine.Reset();
            Battle.Set(task, "_stateType", new ClassTypeReference("TelraNor.StateMachine.NoSuchState, Game"));
            task.Begin();
            Assert.False(machine.IsInEmptyState());
        }
    }
}

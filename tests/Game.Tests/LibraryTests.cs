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
    // The game's scripts that rest on the outside libraries' stand-ins (issue 3).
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

        // EpPathFinding: the grid manager answers a path request on its next Update with a walkable route
        // around a wall, step by step.
        [Fact]
        public void GridManagerFindsPathAroundWall()
        {
            var gridObject = new GameObject("Grid");
            gridObject.AddComponent<Grid>();
            var container = gridObject.AddComponent<GridContainer>();
            Battle.Set(container, "_agentLayers", new[] { AgentLayer.Ground });
            Battle.Set(container, "_widthCellNumber", 5);
            Battle.Set(container, "_heightCellNumber", 4);
            var managerObject = new GameObject("GridManager");
            managerObject.SetActive(false);
            var manager = managerObject.AddComponent<GridManager>();
            Battle.Set(manager, "_grids", new[] { container });
            StandIn.Placeholders.Fill(manager);
            managerObject.SetActive(true);
            container.SetMovableGroup(new Vector3Int(2, 2, 0), new Vector3Int(2, 0, 0), false);

            List<GridPos> path = null;
            Assert.True(manager.RequestPath(1, AgentLayer.Ground, new GridPos(0, 0), new GridPos(4, 0), p => path = p));
            StandIn.Engine.Frame();

            Assert.NotNull(path);
            Assert.Equal(new GridPos(0, 0), path[0]);
            Assert.Equal(new GridPos(4, 0), path[path.Count - 1]);
            Assert.Contains(new GridPos(2, 3), path);
            for (int i = 1; i < path.Count; i++)
            {
                Assert.Equal(1, Math.Abs(path[i].x - path[i - 1].x) + Math.Abs(path[i].y - path[i - 1].y));
                Assert.True(container.IsCellAvailable(new Vector3Int(path[i].x, path[i].y, 0)));
            }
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

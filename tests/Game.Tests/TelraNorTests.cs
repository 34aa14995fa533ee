using System.Collections.Generic;
using Framework.AI;
using Framework.Attributes;
using Framework.Character;
using Framework.Tasks;
using HeroTactics;
using TelraNor.AI;
using TelraNor.Attributes;
using TelraNor.EventSystem;
using TelraNor.TaskManagement;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Game.Tests
{
    public class TelraNorTests : EngineTest
    {
        // The actor's machine enters its default state, moves between its states on ChangeState
        // (the old one exits, the new one enters), goes back to the default, and executes the
        // current state each frame (the death state hands the actor back to the pool).
        [Fact]
        public void MachineMovesItsStates()
        {
            var prefab = Battle.Hero("Test/Hero", 100f, go =>
            {
                go.AddComponent<ActorWinState>();
                go.AddComponent<ActorDeathState>();
            });
            var hero = PoolFactory.Spawn<Actor>(prefab, Vector3.zero, Quaternion.identity);
            StandIn.Engine.Frame();
            Assert.True(hero.IsCurrentState<ActorIdleState>());
            Assert.True(hero.HasState<ActorWinState>());

            hero.ChangeState<ActorWinState>();
            Assert.True(hero.IsCurrentState<ActorWinState>());
            Assert.True(hero.Health.Invincible);
            Assert.True(hero.LockStateTransitions);
            hero.BackToDefaultState();
            Assert.True(hero.IsCurrentState<ActorIdleState>());
            Assert.False(hero.Health.Invincible);
            Assert.False(hero.LockStateTransitions);

            hero.ChangeState<ActorHurtState>();
            Assert.True(hero.IsCurrentState<ActorIdleState>());
            hero.ChangeToEmptyState();
            Assert.True(hero.IsInEmptyState());
            hero.ChangeState<ActorDeathState>();
            Assert.True(hero.Die);
            Assert.True(hero.gameObject.activeSelf);
            StandIn.Engine.Frame();
            Assert.False(hero.gameObject.activeSelf);
        }

        // The brain's transitions move the machine: global ones only while AI is enabled, and a
        // decision group folds its decisions (win AND NOT dead) before the move.
        [Fact]
        public void MachineBrainDecisionMovesTheMachine()
        {
            var group = new BrainDecisionGroup();
            var entry = typeof(BrainDecisionGroup).GetNestedType("DecisionOperator", System.Reflection.BindingFlags.NonPublic);
            var entries = System.Array.CreateInstance(entry, 2);
            entries.SetValue(System.Activator.CreateInstance(entry, true), 0);
            entries.SetValue(System.Activator.CreateInstance(entry, true), 1);
            Battle.Set(entries.GetValue(0), "_decision", new AIWin());
            Battle.Set(entries.GetValue(1), "_decision", new AIDead());
            Battle.Set(entries.GetValue(1), "_operator", BooleanOperator.AND);
            Battle.Set(entries.GetValue(1), "_not", true);
            Battle.Set(group, "_decisionOperators", entries);
            var prefab = Battle.Hero("Test/Hero", 100f, go =>
            {
                go.AddComponent<ActorWinState>();
                Battle.Set(go.GetComponent<Actor>(), "_brain",
                    Battle.Brain(null, new[] { Battle.Transition(group, typeof(ActorWinState)) }));
            });
            var hero = PoolFactory.Spawn<Actor>(prefab, Vector3.zero, Quaternion.identity);
            StandIn.Engine.Frame();

            hero.EnableAI = false;
            hero.Win = true;
            StandIn.Engine.Frame();
            Assert.True(hero.IsCurrentState<ActorIdleState>());

            hero.EnableAI = true;
            StandIn.Engine.Frame();
            Assert.True(hero.IsCurrentState<ActorWinState>());

            hero.BackToDefaultState();
            hero.Health.CurrentHealth = 0f;
            StandIn.Engine.Frame();
            Assert.True(hero.IsCurrentState<ActorIdleState>());
        }

        // A collider entering the trigger runs the runner's tasks in order, once: each task sees
        // what the one before it did, and the one-shot runner is destroyed when done.
        [Fact]
        public void TaskTriggerRunsItsTasksInOrder()
        {
            var log = new List<string>();
            var target = new GameObject("target");
            target.SetActive(false);
            var trigger = new GameObject("trigger");
            trigger.SetActive(false);
            trigger.AddComponent<TaskTrigger>();
            Battle.Set(trigger.GetComponent<TaskTrigger>(), "_triggerMask", (LayerMask)(1 << 8));
            trigger.GetComponent<BoxCollider>().isTrigger = true;
            var first = new UnityEvent();
            first.AddListener(() => log.Add("first:" + target.activeSelf));
            var second = new UnityEvent();
            second.AddListener(() => log.Add("second:" + target.activeSelf));
            Battle.Set(trigger.AddComponent<InvokeEvent>(), "_event", first);
            var show = trigger.AddComponent<SetActiveGameObjectsTask>();
            Battle.Set(show, "_active", true);
            Battle.Set(show, "_gameObjects", new[] { target });
            Battle.Set(trigger.AddComponent<InvokeEvent>(), "_event", second);
            trigger.SetActive(true);
            StandIn.Engine.Frame();
            Assert.Empty(log);

            var other = new GameObject("other");
            other.layer = 7;
            other.AddComponent<BoxCollider>();
            StandIn.Engine.Frame();
            Assert.Empty(log);
            other.layer = 8;
            other.transform.position = Vector3.up * 5;
            StandIn.Engine.Frame();
            other.transform.position = Vector3.zero;
            StandIn.Engine.RunFrames(2);

            Assert.Equal(new[] { "first:False", "second:True" }, log);
            Assert.True(trigger == null);
        }

        // PoolFactory spawns a prefab's instance where asked, takes it back on despawn (inactive)
        // and hands the same object out again; a warmed pool spawns without instantiating.
        [Fact]
        public void PoolFactorySpawnsAndReusesDespawned()
        {
            StandIn.Assets.RegisterPrefab("Test/Coin", () => new GameObject("Coin"));
            var prefab = Resources.Load<GameObject>("Test/Coin");

            var coin = PoolFactory.Spawn(prefab, new Vector3(1, 2, 0), Quaternion.identity);
            Assert.True(coin.activeInHierarchy);
            Assert.Equal(new Vector3(1, 2, 0), coin.transform.position);
            PoolFactory.Despawn(coin);
            Assert.False(coin.activeSelf);

            var parent = new GameObject("parent").transform;
            var again = PoolFactory.Spawn(prefab, parent);
            Assert.Same(coin, again);
            Assert.Same(parent, again.transform.parent);
            Assert.True(again.activeInHierarchy);
            Assert.NotSame(coin, PoolFactory.Spawn(prefab));

            var made = new List<GameObject>();
            PoolFactory.WarmPool(prefab, 2, () => { made.Add(Object.Instantiate(prefab)); return made[made.Count - 1]; });
            Assert.Equal(2, made.Count);
            Assert.False(made[0].activeSelf);
            Assert.Contains(PoolFactory.Spawn(prefab), made);
            Assert.Contains(PoolFactory.Spawn(prefab), made);
            Assert.Equal(2, made.Count);
            PoolFactory.Spawn(prefab);
            Assert.Equal(3, made.Count);

            var loose = new GameObject("loose");
            PoolFactory.Despawn(loose);
            StandIn.Engine.Frame();
            Assert.True(loose == null);
        }

        // A listener gets a Messenger event only under its name and argument types, and no longer
        // once removed: the monster mission counts the kill of its own monster only.
        [Fact]
        public void MessengerListenerHearsItsEventOnly()
        {
            new GameObject("EventManager").AddComponent<EventManager>();
            int kills = 0;
            EventManager.RegisterListener("EnemyKiller", p => kills++);
            var prefab = Battle.Hero("Test/Monster", 100f, go =>
            {
                go.GetComponent<Actor>().TeamId = 1;
                go.AddComponent<MissionGPInMonster>();
            });
            var monster = PoolFactory.Spawn(prefab);
            GameManager.AllEnemies.Add(monster);
            int id = monster.GetInstanceID();

            Messenger.Broadcast("endieanim", id + 1);
            Messenger.Broadcast("endieanim", (long)id);
            Messenger.Broadcast("endieanim", id, 0);
            Assert.Equal(0, kills);
            Messenger.Broadcast("endieanim", id);
            Assert.Equal(1, kills);
            Assert.DoesNotContain(monster, GameManager.AllEnemies);

            Object.Destroy(monster);
            StandIn.Engine.Frame();
            Messenger.Broadcast("endieanim", id);
            Assert.Equal(1, kills);
        }

        // Timing runs a coroutine on the engine clock: a continuous spawn makes one at once and one
        // more each period, then calls its end callback.
        [Fact]
        public void TimingCoroutineWaitsOnTheEngineClock()
        {
            StandIn.Assets.RegisterPrefab("Test/Wave", () => new GameObject("Wave"));
            var spawned = new List<int>();
            bool ended = false;
            PoolFactory.ContinuousSpawn(Resources.Load<GameObject>("Test/Wave"), Vector3.zero, Quaternion.identity, 3, 0.5f,
                (go, n) => spawned.Add(n), () => ended = true);
            Assert.Equal(new[] { 0 }, spawned);

            int frames = (int)(0.5f / StandIn.Engine.FrameStep);
            StandIn.Engine.RunFrames(frames - 1);
            Assert.Single(spawned);
            StandIn.Engine.Frame();
            Assert.Equal(new[] { 0, 1 }, spawned);
            Assert.False(ended);
            StandIn.Engine.RunFrames(frames);
            Assert.Equal(new[] { 0, 1, 2 }, spawned);
            Assert.True(ended);
        }

        // Modifiers added to an actor's attribute apply in order (flat, summed percent adds, percent
        // multipliers), tell the listeners, and come off with their source.
        [Fact]
        public void AttributeAppliesItsModifiers()
        {
            var prefab = Battle.Hero("Test/Hero", 100f);
            var attributes = PoolFactory.Spawn<AttributeGroup>(prefab, Vector3.zero, Quaternion.identity);
            float heard = -1f;
            attributes.AddListener("speed", v => heard = v);
            Assert.Equal(10f, heard);

            var source = new object();
            attributes.AddModifier("speed", new AttributeModifier(0.5f, AttributeModType.PercentMult), source);
            attributes.AddModifier("speed", new AttributeModifier(0.1f, AttributeModType.PercentAdd), source);
            attributes.AddModifier("speed", new AttributeModifier(5f, AttributeModType.Flat), source);
            var other = new AttributeModifier(0.2f, AttributeModType.PercentAdd);
            attributes.AddModifier("speed", other, this);
            Assert.Equal(29.25f, attributes.GetAttributeValue("speed"));
            Assert.Equal(29.25f, heard);

            other.Value = 0.7f;
            Assert.Equal(40.5f, attributes.GetAttributeValue("speed"));
            attributes.RemoveModifiersFromSource(source);
            Assert.Equal(17f, attributes.GetAttributeValue("speed"));
            Assert.Equal(17f, heard);
            Assert.Equal(10f, attributes.GetAttributeBaseValue("speed"));
        }
    }
}

using System;
using System.Reflection;
using Framework.AI;
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using Framework.Skill;
using Framework.Status;
using Framework.Tasks;
using Framework.UAI;
using TelraNor.AI;
using TelraNor.EventSystem;
using TelraNor.TaskManagement;
using TypeReferences;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Builds battle objects as the game's prefabs hold them: serialized fields set on an asset, which
    // the game then spawns from the pool.
    internal static class Battle
    {
        public static void Set(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        public static TelraNor.Attributes.Attribute Attr(float value)
        {
            var a = new TelraNor.Attributes.Attribute();
            a.BaseValue = value;
            return a;
        }

        // A hero prefab: Actor + Health + status engine, damage calculator, attributes, skill engine
        // and its idle state, then what the test adds (states, skills, brain).
        public static GameObject Hero(string path, float hp, Action<GameObject> more = null)
        {
            StandIn.Assets.RegisterPrefab(path, () =>
            {
                var go = new GameObject("Hero");
                var health = go.AddComponent<Health>();
                Set(health, "_maxHealth", hp);
                Set(health, "_currentHealth", hp);
                var attributes = go.AddComponent<AttributeGroup>();
                Set(attributes, "_attributes", new[] { new AttributeData("armor", 0f), new AttributeData("speed", 10f) });
                var status = go.AddComponent<StatusEngine>();
                var calculator = go.AddComponent<DamageCalculator>();
                go.AddComponent<DynamicSkillEngine>();
                var graphic = new GameObject("Graphic");
                graphic.transform.SetParent(go.transform);
                graphic.AddComponent<MeshRenderer>();
                graphic.AddComponent<Spine.Unity.SkeletonAnimation>();
                var animation = go.AddComponent<AnimationEngine>();
                var actor = go.AddComponent<Actor>();
                Set(actor, "_animationEngine", animation);
                Set(actor, "_health", health);
                Set(actor, "_attribute", attributes);
                Set(actor, "_statusEngine", status);
                Set(actor, "_damageCalculator", calculator);
                go.AddComponent<ActorIdleState>();
                if (more != null) more(go);
                return go;
            });
            var prefab = Resources.Load<GameObject>(path);
            // What a monster's prefab leaves empty: player input, health bar, skill costs.
            Set(prefab.GetComponent<Actor>(), "_playerInput", null);
            Set(prefab.GetComponent<Actor>(), "_healthBarTrans", null);
            foreach (var skill in prefab.GetComponentsInChildren<BaseSkill>()) Set(skill, "_skillCost", null);
            Scene();
            return prefab;
        }

        public static BrainTransition Transition(BrainDecision decision, Type trueState)
        {
            var t = new BrainTransition();
            Set(t, "_decision", decision);
            Set(t, "_trueState", new ClassTypeReference(trueState.AssemblyQualifiedName));
            return t;
        }

        public static MachineBrain Brain(BrainTransition[] core, BrainTransition[] global)
        {
            var brain = new MachineBrain();
            Set(brain, "_coreTransitions", core);
            Set(brain, "_globalTransitions", global);
            return brain;
        }

        // The scene-wide managers a battle scene holds.
        public static void Scene()
        {
            new GameObject("GlobalTargetFinder").AddComponent<GlobalTargetFinder>();
        }
    }

    public class FrameworkTests : EngineTest
    {
        static DamageSource Raw(float value)
        {
            var source = new DamageSource();
            Battle.Set(source, "_damage", Battle.Attr(value));
            source.Type = DamageType.RAW;
            return source;
        }

        // An actor takes damage through its damage calculator (magic damage lowered by its antimagic), dies at zero
        // ("killby" once), and its brain's death decision moves it to the death state, which hands it back to the pool.
        [Fact]
        public void ActorTakesDamageAndDiesAtZero()
        {
            var prefab = Battle.Hero("Test/Hero", 100f, go =>
            {
                go.AddComponent<ActorDeathState>();
                Battle.Set(go.GetComponent<AttributeGroup>(), "_attributes", new[] { new AttributeData("armor", 0f), new AttributeData("antimagic", 0.5f) });
                Battle.Set(go.GetComponent<Actor>(), "_brain", Battle.Brain(
                    new[] { Battle.Transition(new AIDead(), typeof(ActorDeathState)) }, null));
            });
            var hero = PoolFactory.Spawn<Actor>(prefab, Vector3.zero, Quaternion.identity);
            var enemy = PoolFactory.Spawn<Actor>(prefab, Vector3.right, Quaternion.identity);
            int kills = 0;
            Callback<Actor, Actor, int> onKill = (dead, by, skill) => { if (dead == hero && by == enemy) kills++; };
            Messenger.AddListener("killby", onKill);
            try
            {
                StandIn.Engine.Frame();
                Assert.True(hero.IsCurrentState<ActorIdleState>());

                bool lastHit, crit;
                Assert.True(hero.DamageCalculator.CalculateDamage(hero, enemy, Raw(40f), out lastHit, out crit));
                Assert.Equal(60f, hero.Health.CurrentHealth);
                Assert.False(lastHit);
                var magic = Raw(40f);
                magic.Type = DamageType.MAGIC;
                hero.DamageCalculator.CalculateDamage(hero, enemy, magic, out lastHit, out crit);
                Assert.Equal(40f, hero.Health.CurrentHealth);
                StandIn.Engine.Frame();
                Assert.True(hero.IsCurrentState<ActorIdleState>());

                hero.DamageCalculator.CalculateDamage(hero, enemy, Raw(70f), out lastHit, out crit);
                Assert.Equal(0f, hero.Health.CurrentHealth);
                Assert.True(lastHit);
                Assert.True(hero.Die);
                hero.DamageCalculator.CalculateDamage(hero, enemy, Raw(10f), out lastHit, out crit);
                Assert.Equal(1, kills);

                StandIn.Engine.RunFrames(2);
                Assert.False(hero.gameObject.activeSelf);
            }
            finally { Messenger.RemoveListener("killby", onKill); }
        }

        // A healing status started on the actor heals it every period and ends after its duration:
        // the engine drops it ("rst") and it goes back to the pool.
        [Fact]
        public void StatusRunsItsEffectAndEndsAfterDuration()
        {
            StandIn.Assets.RegisterPrefab("Test/Healing", () =>
            {
                var healing = new GameObject("Healing").AddComponent<Healing>();
                healing.Duration = 1f;
                healing.HealthFlat = 10f;
                Battle.Set(healing, "_period", 0.3f);
                return healing.gameObject;
            });
            var hero = PoolFactory.Spawn<Actor>(Battle.Hero("Test/Hero", 100f), Vector3.zero, Quaternion.identity);
            StandIn.Engine.Frame();
            hero.Health.CurrentHealth = 50f;

            var prefab = Resources.Load<GameObject>("Test/Healing");
            var status = hero.StatusEngine.AddStatus(null, 7, prefab);
            Assert.True(status.IsRunning);
            Assert.True(hero.StatusEngine.HasStatus<Healing>(7));
            StandIn.Engine.RunUntil(() => !status.IsRunning, 200);

            Assert.Equal(80f, hero.Health.CurrentHealth);
            Assert.False(hero.StatusEngine.HasStatus<Healing>());
            Assert.False(status.gameObject.activeSelf);
            StandIn.Engine.RunFrames(20);
            Assert.Equal(80f, hero.Health.CurrentHealth);

            // Applied again by the same source it is refreshed, not stacked; another source stacks.
            status = hero.StatusEngine.AddStatus(null, 7, prefab);
            StandIn.Engine.RunFrames(25);
            Assert.Same(status, hero.StatusEngine.AddStatus(null, 7, prefab));
            var other = hero.StatusEngine.AddStatus(null, 8, prefab);
            Assert.NotSame(status, other);
            StandIn.Engine.RunUntil(() => !status.IsRunning, 200);
            Assert.False(other.IsRunning);
            Assert.Equal(100f, hero.Health.CurrentHealth);
        }

        // Casting a skill through the skill engine runs its tasks in order (the caster turns
        // invincible, then its health is set), ends the cast and starts its cooldown.
        [Fact]
        public void SkillCastRunsItsTasks()
        {
            var prefab = Battle.Hero("Test/Hero", 100f, go =>
            {
                var skillGo = new GameObject("Skill0");
                skillGo.transform.SetParent(go.transform);
                var skill = skillGo.AddComponent<MultiTaskSkill>();
                Battle.Set(skill, "_cooldown", Battle.Attr(1f));
                Battle.Set(skillGo.AddComponent<SetInvincible>(), "_invincible", true);
                Battle.Set(skillGo.AddComponent<SetCurrentHealth>(), "_value", 30f);
            });
            var hero = PoolFactory.Spawn<Actor>(prefab, Vector3.zero, Quaternion.identity);
            StandIn.Engine.Frame();
            var skill = hero.SkillEngine.GetSkillById(0);

            Assert.True(hero.SkillEngine.CastSkillById(0));
            Assert.Equal(100f, hero.Health.CurrentHealth);
            StandIn.Engine.RunUntil(() => skill.IsCooldowning, 5);

            Assert.True(hero.Health.Invincible);
            Assert.Equal(30f, hero.Health.CurrentHealth);
            StandIn.Engine.RunFrames(2);
            Assert.False(skill.IsExecuting);
            Assert.Null(hero.SkillEngine.CurrentSkill);
            Assert.False(hero.SkillEngine.CastSkillById(0));
            StandIn.Engine.RunFrames((int)(1f / StandIn.Engine.FrameStep) + 1);
            Assert.True(hero.SkillEngine.CastSkillById(0));
        }

        // The utility AI picks the best-scored action: the ready skill moves the actor to its cast
        // state and casts it; while it cools down, idle scores higher and moves it back.
        [Fact]
        public void UtilityAIDecisionMovesTheMachine()
        {
            var cooldownScore = new IsSkillCooldowning();
            var healthScore = new HealthScore();
            healthScore.Weight = 0.5f;
            var brain = new UtilityAI.Brain();
            brain.Options.Add(new UtilityAI.Brain.Option(new PerformSkill(), cooldownScore));
            brain.Options.Add(new UtilityAI.Brain.Option(new Framework.UAI.Idle(), healthScore));
            var prefab = Battle.Hero("Test/Hero", 100f, go =>
            {
                go.AddComponent<ActorCastSkillState>();
                Battle.Set(go.AddComponent<ActorUAI>(), "_brain", brain);
                var skillGo = new GameObject("Skill0");
                skillGo.transform.SetParent(go.transform);
                Battle.Set(skillGo.AddComponent<MultiTaskSkill>(), "_cooldown", Battle.Attr(0.5f));
                Battle.Set(skillGo.AddComponent<SetCurrentHealth>(), "_value", 80f);
            });
            var hero = PoolFactory.Spawn<Actor>(prefab, Vector3.zero, Quaternion.identity);

            StandIn.Engine.Frame();
            Assert.True(hero.IsCurrentState<ActorCastSkillState>());
            StandIn.Engine.RunUntil(() => hero.IsCurrentState<ActorIdleState>(), 5);
            Assert.True(hero.IsCurrentState<ActorIdleState>());
            Assert.Equal(80f, hero.Health.CurrentHealth);
            Assert.True(StandIn.Engine.RunUntil(() => hero.IsCurrentState<ActorCastSkillState>(), 40));

            hero.EnableAI = false;
            hero.ChangeState<ActorIdleState>();
            StandIn.Engine.RunFrames(40);
            Assert.True(hero.IsCurrentState<ActorIdleState>());
        }
    }
}

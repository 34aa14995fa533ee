// The battles: the GamePlay scene, its fighters and its result screens, and the demo scene.
using System;
using System.Linq;
using System.Reflection;
using Framework.AI;
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using Framework.Skill;
using Framework.Status;
using Framework.Tasks;
using TelraNor.AI;
using UnityEngine;

namespace Player
{
    public static partial class GameScenes
    {
        const string HeroFolder = "BaseFramework/Prefabs/Heroes-Fixed/";
        const string MonsterFolder = "BaseFramework/Prefabs/Monsters_Story/";
        const string PetFolder = "BaseFramework/Prefabs/Pet/";

        static SceneTables Battle()
        {
            var t = new SceneTables();
            t.Scenes["GamePlay"] = BattleManagers.Concat(new[] { "ShowUI+UIGamePlayTest", "SetDataEnemiesGamePlay+SpawnEnemiesTest",
                "DropAllGamePlay", "StatusGamePlay" }).ToArray();
            BattleField(t, "GamePlay");

            // The fighters: one composition for every hero (by its id) and one for every monster (by its id in the
            // spawner's list; the elites 100.., the ghosts 200).
            for (int id = 0; id < GameManager.nameLoadResourceHeroes.Length; id++)
            {
                int hero = id;
                t.Built[HeroFolder + GameManager.nameLoadResourceHeroes[id]] = go => Fighter(go, hero, true);
            }
            var spawner = new SpawnEnemiesTest();
            var monsters = (string[])Field(spawner, "_nameResourcePrefabs").GetValue(spawner);
            var elites = (string[])Field(spawner, "_nameResourceElte").GetValue(spawner);
            for (int id = 0; id < monsters.Length; id++)
            {
                int monster = id;
                t.Built[MonsterFolder + monsters[id]] = go => Fighter(go, monster, false);
            }
            for (int id = 0; id < elites.Length; id++)
            {
                int elite = 100 + id;
                t.Built[MonsterFolder + elites[id]] = go => Fighter(go, elite, false);
            }
            // The pets a player equips (GameManager.idPet 0..4; the pet manager spawns them by name in every battle).
            for (int id = 0; id < 5; id++)
            {
                int pet = id;
                t.Built[PetFolder + "Pet" + id] = go => Pet(go, pet);
            }
            t.Empty.Add("PetBuffData.PetItemData");
            foreach (var other in new[] { "Ghost", "HeroEnemy", "MonsterPig" })
                t.Built[MonsterFolder + other] = go => Fighter(go, 200, false);
            // The white ghost dies as it touches a hero, leaving gold, gems or soul stones.
            t.Built[MonsterFolder + "GhostWhite"] = go =>
            {
                Fighter(go, 200, false);
                var touch = go.AddComponent<ActorDieOnCollide>();
                Set(touch, "_mask", (LayerMask)LayerMask.GetMask("Unit"));
                Set(touch, "_tag", "Hero");
            };
            // The least of the stage window that its start needs (the campaign's content): the maps' pictures.
            t.ArrayLengths["WindowStageController.spriteMap"] = 6;
            // The spawner's slots: a slot for each monster it loads by name, its ghosts, heroes turned enemy and the pig.
            t.Built["GamePlay|SpawnEnemiesTest"] = go =>
            {
                var spawn = go.GetComponent<SpawnEnemiesTest>();
                spawn.AllPrefab = new GameObject[monsters.Length];
                spawn.AllGhost = Enumerable.Repeat(Resources.Load<GameObject>(MonsterFolder + "Ghost"), 6).ToArray();
                spawn.AllGhostWhite = Enumerable.Repeat(Resources.Load<GameObject>(MonsterFolder + "GhostWhite"), 4).ToArray();
                spawn.AllHeroEnemies = Enumerable.Repeat(Resources.Load<GameObject>(MonsterFolder + "HeroEnemy"), 20).ToArray();
                spawn.MonsterPig = Resources.Load<GameObject>(MonsterFolder + "MonsterPig");
            };
            // What a fighter's prefab leaves empty: a monster's input, the actor's own health bar, skill costs, hit effects.
            t.Empty.UnionWith(new[] { "Actor._playerInput", "Actor._healthBarTrans", "BaseSkill._skillCost", "MeleeTask._hitEffect",
                "MeleeTask._lastHitEffect", "MeleeTask._critHitEffect", "RunningToTargetTask._aimPoint", "CollectAllItems._UIGamePlay",
                "CollectAllItems._UIGoldDungeon" });
            // The attack animation strikes once, at its "attack" event.
            t.SpineEvents["attack"] = new[] { "attack" };
            // The heroes' upgrader sets the soul guardian's stun.
            t.HeldWith["StatusDamageEffect._statusPrefab"] = "Stun";

            // The demo battle ("scene_demo", the first scene when the start is given its name): three heroes on the field
            // against waves of two monsters from spawn points at its edges, then the boss; its clear screen at the end.
            t.Scenes["scene_demo"] = new[] { "EventManager" }.Concat(BattleManagers).Concat(new[] { "Framework.DemoGameplay" }).ToArray();
            BattleField(t, "scene_demo");
            t.Built["scene_demo|DemoGameplay"] = go =>
            {
                var demo = go.GetComponent<Framework.DemoGameplay>();
                Set(demo, "_heroes", Enumerable.Range(0, 3).Select(i => UnityEngine.Object.Instantiate(
                    Resources.Load<GameObject>(HeroFolder + GameManager.nameLoadResourceHeroes[i]), new Vector3(-3f, 1f - 1.5f * i, 0f),
                    Quaternion.identity).GetComponent<Actor>()).ToArray());
                Set(demo, "_spawnPoints", new[] { -5f, 5f }.SelectMany(x => new[] { 1f, -2f }.Select(y =>
                {
                    var point = new GameObject("SpawnPoint").transform;
                    point.position = new Vector3(x, y, 0f);
                    return point;
                })).ToArray());
                Set(demo, "_spawnPeriodRange", new Vector2(4f, 8f));
                Set(demo, "_normalMonsterDuration", 20f);
                Set(demo, "_monsterPrefabs", new[] { 0, 1 }.Select(i => Resources.Load<GameObject>(MonsterFolder + monsters[i])).ToArray());
                Set(demo, "_monsterWeights", new[] { 1f, 1f });
                Set(demo, "_bossPrefab", Resources.Load<GameObject>(MonsterFolder + monsters[80]));
            };
            t.ArrayLengths["DemoGameplay._statusBars"] = 3;
            t.ArrayLengths["DemoGameplay._hpBars"] = 3;
            t.ArrayLengths["DemoGameplay._autoModes"] = 2;
            t.Shown.UnionWith(new[] { "DemoGameplay._skillUI", "DemoGameplay._prefab" });
            t.Prefabs["UIGP/systemClearDemo"] = "Framework.SystemClearDemo";
            t.PrefabRefs["DemoGameplay._clearDemo"] = "UIGP/systemClearDemo";
            t.StartingAnimations["SystemClearDemo.skeletonWin"] = "idle";
            t.StartingAnimations["SystemClearDemo.skeletonBoard"] = "idle";

            // The background of each stage (the stages from 60 on share the last one).
            for (int n = 0; n <= 60; n++)
                t.Prefabs["BgGP/" + n] = "BackgroundGP";
            // The HUD: for each of the three heroes an icon, a health and a status bar, a level and an exp bar; three
            // skill buttons; the auto modes' sprites (off, on).
            foreach (var perHero in new[] { "UIGamePlayTest.bgIconHero", "UIGamePlayTest.clipExpHero", "PrefabGamePlay.TextLevelHero",
                "PrefabGamePlay._healthBars", "PrefabGamePlay._statusBars", "SetSkillGamePlay._allBtnSkill", "SetSkillGamePlay.ImageSkill",
                "SetSkillGamePlay.clipCoolDown", "SetSkillGamePlay.TextTimeSkill", "SetSkillGamePlay._actors" })
                t.ArrayLengths[perHero] = 3;
            t.HeldWith["UIGamePlayTest.bgIconHero"] = "BgHeroesGamePlay";
            // A skill's cooldown time lies on its cooldown clip, hidden with it.
            t.Under["SetSkillGamePlay.TextTimeSkill"] = "clipCoolDown";
            // Shown from the start: the skill buttons, the dash button and the heroes' status bars.
            t.Shown.UnionWith(new[] { "UIGamePlayTest._setSkill", "UIGamePlayTest._prefab", "PrefabGamePlay._statusBars" });
            t.HeldWith["SetSkillGamePlay._btnAttack"] = "Image+HoldEventTrigger";
            // Ready, then Go, before the first wave.
            t.HeldWith["RunReadyGo.Ready"] = "Image";
            t.HeldWith["RunReadyGo.Go"] = "Image";
            t.Hidden.Add("RunReadyGo.Go");
            // The stage's missions and challenges.
            t.HeldWith["UIGamePlayTest._MissionGP"] = "TextMissionGamePlay+UIMissionChallenge";
            t.ArrayLengths["TextMissionGamePlay.textMission"] = 3;
            // The three missions' judges, each of its place in the stage's missions, kept by the time and mission HUD.
            t.ChildrenOf["UIGamePlayTest.TimeMission"] = "MissionGamePlayController*3";
            for (int i = 0; i < 3; i++)
                t.Values["UIGamePlayTest.TimeMission" + i + "|MissionGamePlayController.idPos"] = i.ToString();
            t.ArrayLengths["PrefabGamePlay.spriteAutoModeAttack"] = 2;
            t.ArrayLengths["PrefabGamePlay.spriteAutoModeSkill"] = 2;
            // The numbers that fly up from a fighter (damage, healing, a miss, gold, gem and soul picked up).
            t.Prefabs["UIGP/TextFly"] = "TextmeshBlood";
            foreach (var text in new[] { "PrefabGamePlay.textDmgPlayerFly", "PrefabGamePlay.textDmgEnemiesFly", "PrefabGamePlay.textDmgEnemiesCritFly",
                "PrefabGamePlay.textHpFly", "RuneController.textRune" })
                t.PrefabRefs[text] = "UIGP/TextFly";
            t.Prefabs["UIGP/TextMiss"] = "ParticleAutoDestruct";
            t.Values["UIGP/TextMiss|ParticleAutoDestruct._duration"] = "0.5";
            t.PrefabRefs["PrefabGamePlay.textMiss"] = "UIGP/TextMiss";
            t.PrefabRefs["PrefabGamePlay.textEvade"] = "UIGP/TextMiss";
            // The battle's heroes: the team's three places and the helper's (ChangeControl walks them to the fourth).
            t.Built["GamePlay|UIGamePlayTest"] = go =>
            {
                go.GetComponent<UIGamePlayTest>().textGoldGemSoul = Enumerable.Repeat(Resources.Load<GameObject>("UIGP/TextFly"), 3).ToArray();
                go.GetComponent<UIGamePlayTest>()._allheroes = new GameObject[4];
            };
            // A monster seen for the first time (the game stops the clock until it is closed), a hero's level-up.
            t.Prefabs["UIGP/NewMonster"] = "NewMonster";
            t.Prefabs["UIGP/LevelUp"] = "";
            // The drops: each a trigger on the Item layer that a hero picks up, jumping out of the fighter that dropped it.
            foreach (var drop in new[] { "GoldDrop GoldDrop", "goldSmallDrop GoldSmallDrop", "gemDrop GemDrop", "soulDrop SoulDrop",
                "materialDrop MaterialDrop MaterialDrop", "materialUpDrop MaterialUpDrop MaterialDrop",
                "materialSpecialDrop MaterialSpecialDrop MaterialDrop", "ancientTokenDrop AncientToken MaterialDrop", "ItemDrop ItemDrop ItemDrop", "EventCandy CandyEvent",
                "EventSnowball SnowballEvent", "EventHat HatEvent", "EventOpenInven OpenEvent", "EventChangeItem ChangeItem",
                "EventKeyBoss KeyBossEvent" })
            {
                var parts = drop.Split(' ');
                t.Built["UIGP/" + parts[0]] = go => Drop(go, parts[1], "AllDrop" + (parts.Length > 2 ? "+" + parts[2] : ""));
            }
            // The runes a black ghost drops: picked up, each raises the heroes' attack for a while.
            for (int i = 0; i < 6; i++)
                t.Built["Rune/Rune" + i] = go =>
                {
                    Drop(go, "Untagged", "RuneController");
                    go.GetComponent<RuneController>().Status = Resources.Load<GameObject>("Status/Status_RuneAttack");
                };
            t.Built["Status/Status_RuneAttack"] = go =>
            {
                var mod = new ModifierData();
                Set(mod, "_attributeName", (TelraNor.Inspector.Keyword)"attack");
                Set(mod, "_mod", new TelraNor.Attributes.AttributeModifier(0.2f, TelraNor.Attributes.AttributeModType.PercentAdd));
                Set(go.AddComponent<AttributeStatus>(), "_mod", mod);
            };
            // The statuses of the heroes' skills: the shield on the team (its armour set by the skill's level), the stun.
            t.Built["Status/Status_DreamShield"] = go =>
            {
                new GameObject("Graphic").transform.SetParent(go.transform);
                var shield = go.AddComponent<DreamShield>();
                Set(shield, "_duration", 6f);
                Set(shield, "_shieldBuff", 100f);
                var armor = new ModifierData();
                Set(armor, "_attributeName", (TelraNor.Inspector.Keyword)"armor");
                Set(armor, "_mod", new TelraNor.Attributes.AttributeModifier(0.1f, TelraNor.Attributes.AttributeModType.PercentAdd));
                Set(shield, "_armorBuff", armor);
            };
            t.Built["Status/Status_Stun"] = go =>
            {
                var stun = go.AddComponent<Stun>();
                Set(stun, "_duration", 1.5f);
                Set(stun, "_isNegative", true);
            };
            // The pause panel, opened by ShowUI on the battle's object (whoever opens it sets its links back).
            t.Prefabs["UIGP/systemSetting"] = "SystemSettingController";
            t.HeldWith["SystemSettingController.bgMo"] = "Button";
            foreach (var opener in new[] { "_UIGamePlay", "_UIChaoGate", "_UIDeadCity", "_UIArshaTower", "_UIArena", "_UIGoldDungeon",
                "_UIWorldBoss", "_UIBossEvent", "_Main", "pointMid" })
                t.SetByOpener.Add("SystemSettingController." + opener);
            // The results: the win board (team exp is added when its skeleton's animation completes; five stars, the
            // three missions, the drops shown) and the lose board.
            t.Prefabs["UIGP/systemWin"] = "SystemWinController";
            t.Prefabs["UIGP/systemLose"] = "SystemLoseController";
            t.Prefabs["UIGP/ItemDropShowWin"] = "ItemDropShowWin";
            t.Prefabs["UIGP/MaterialDropShowWin"] = "MaterialDropShowWin";
            foreach (var board in new[] { "SystemWinController", "SystemLoseController" })
            {
                t.SetByOpener.Add(board + "._UIGamePlay");
                t.PrefabRefs[board + ".ItemDropShow"] = "UIGP/ItemDropShowWin";
                t.PrefabRefs[board + ".MaterialDropShow"] = "UIGP/MaterialDropShowWin";
                t.ArrayLengths[board + ".checkMission"] = 3;
                t.ArrayLengths[board + ".imgMission"] = 2;
            }
            foreach (var stars in new[] { "SystemWinController.stars", "SystemWinController.starsBoard", "SystemWinController.pointStars" })
                t.ArrayLengths[stars] = 5;
            t.StartingAnimations["SystemWinController.skeletonWin"] = "win once";
            t.StartingAnimations["SystemLoseController.skeletonLose"] = "lose once";
            return t;
        }

        // The managers every battle scene holds: the target finder, the path grid, pets, items, talents and loot.
        public static readonly string[] BattleManagers = { "BoxCollider2D+GlobalTargetFinder", "GridManager", "PetManager", "ItemManager",
            "TalentManager", "LootJobManager" };

        // The battle field of a scene holding BattleManagers: every fighter inside the target finder's trigger, on a path
        // grid of the same size; at the end of a wave the heroes walk to the drops on the field.
        public static void BattleField(SceneTables t, string scene)
        {
            t.Built[scene + "|GlobalTargetFinder"] = go =>
            {
                var trigger = go.GetComponent<BoxCollider2D>();
                trigger.isTrigger = true;
                trigger.size = new Vector2(60f, 20f);
                Set(go.GetComponent<GlobalTargetFinder>(), "_actorMask", (LayerMask)LayerMask.GetMask("Unit", "Enemy"));
            };
            t.Values[scene + "|PetManager._petPrefabPaths"] = string.Join("\n", Enumerable.Range(0, 5).Select(id => "Pet" + id));
            t.Built[scene + "|LootJobManager"] = go =>
            {
                Set(go.GetComponent<Framework.LootJobManager>(), "_itemMask", (LayerMask)LayerMask.GetMask("Item"));
                Set(go.GetComponent<Framework.LootJobManager>(), "_lootDistance", 20f);
            };
            t.Built[scene + "|GridManager"] = go =>
            {
                var grid = new GameObject("Grid").AddComponent<Framework.PathFinding.GridContainer>();
                grid.transform.position = new Vector3(-10f, -5f, 0f);
                grid.GetComponent<Grid>().cellSize = new Vector3(0.5f, 0.5f, 0f);
                Set(grid, "_agentLayers", new[] { Framework.PathFinding.AgentLayer.Ground });
                Set(grid, "_widthCellNumber", 120);
                Set(grid, "_heightCellNumber", 20);
                Set(grid, "_cellSize", 0.5f);
                Set(go.GetComponent<Framework.PathFinding.GridManager>(), "_grids", new[] { grid });
            };
        }

        // The animations every fighter's skeleton holds.
        static readonly string[] FighterAnimations = { "idle", "run", "attack", "hit1", "hit2", "die", "win" };

        // The attributes the game's code sets or reads on a fighter, with their values before the code sets them (a hero's
        // health and attack, as a new Knight's, a monster's as the first monster's: what the demo battle fights with).
        static readonly (string, float)[] FighterAttributes =
        {
            ("armor", 0f), ("speed", 1f), ("add_speed", 0f), ("attack speed", 1f), ("time cd", 1f),
            ("cd mod", 0f), ("crit", 0f), ("crit mul", 1.5f), ("evasion", 0f), ("antimagic", 0f), ("armor pen", 0f),
            ("hurt chance", 0f), ("moving_chance", 0f), ("life steal", 0f), ("backstab mul", 1f), ("healing mul", 1f),
            ("scale_speed", 1f), ("scale_atk", 1f), ("dmg receive mul", 1f), ("boss dmg receive mul", 1f),
            ("crit dmg receive mul", 1f), ("melee dmg receive mul", 1f), ("range dmg receive mul", 1f),
            ("physical dmg mul", 1f), ("magical dmg mul", 1f)
        };

        // A fighter as its prefab holds it, built from the framework's components (blank art): an actor with its
        // engines, states and brain, a melee attack (skill -1) and a locked skill 6, which the game unlocks after
        // each wave (a hero's dash). Heroes also hold their three skills (0..2, see HeroSkills), are driven by the
        // player's input, pick up drops and level up their skills.
        public static void Fighter(GameObject go, int id, bool hero)
        {
            if (hero)
                go.tag = "Hero";
            go.layer = LayerMask.NameToLayer(hero ? "Unit" : "Enemy");
            var graphic = new GameObject("Graphic");
            graphic.transform.SetParent(go.transform);
            graphic.AddComponent<MeshRenderer>();
            var skeleton = graphic.AddComponent<Spine.Unity.SkeletonAnimation>();
            skeleton.skeletonDataAsset = new Spine.Unity.SkeletonDataAsset();
            foreach (var animation in FighterAnimations)
                skeleton.skeletonDataAsset.GetSkeletonData(false).FindAnimation(animation);
            graphic.AddComponent<EquipmentController>();

            var attributes = go.AddComponent<AttributeGroup>();
            Set(attributes, "_attributes", new[] { ("hp", hero ? 500f : 300f), ("attack", hero ? 50f : 40f) }.Concat(FighterAttributes)
                .Select(a => new AttributeData(a.Item1, a.Item2)).ToArray());
            var health = go.AddComponent<Health>();
            var status = go.AddComponent<StatusEngine>();
            var damage = go.AddComponent<DamageCalculator>();
            var movement = go.AddComponent<MovementEngine>();
            go.AddComponent<PathFinder>();
            // Both movement engines keep the fighter on the battle field.
            foreach (var engine in go.GetComponents<BaseMovementEngine>())
            {
                var bound = new TelraNor.Util.Bound2D();
                bound.Set(Constants.X_LOW, Constants.X_HIGH, Constants.Y_LOW, Constants.Y_HIGH);
                Set(engine, "_movementBound", bound);
            }
            go.AddComponent<DynamicSkillEngine>();
            var animations = go.AddComponent<AnimationEngine>();
            var targets = go.AddComponent<TargetFinder>();
            go.AddComponent<LockedTargetQuery>();
            var collider = go.AddComponent<BoxCollider2D>();
            collider.size = new Vector2(1f, 1.5f);
            collider.offset = new Vector2(0f, 0.75f);
            var body = go.AddComponent<Rigidbody2D>();
            body.isKinematic = true;
            go.AddComponent<ActorAttributeUpdater>();
            go.AddComponent<MissionGPInMonster>();

            var actor = go.AddComponent<Actor>();
            Set(actor, "_id", id);
            Set(actor, "_teamId", hero ? 0 : ActorTeam.Enemy);
            Set(actor, "_enemyLayerMask", (LayerMask)LayerMask.GetMask(hero ? "Enemy" : "Unit"));
            Set(actor, "_width", 1f);
            Set(actor, "_height", 1.5f);
            Set(actor, "_health", health);
            Set(actor, "_movementEngine", movement);
            Set(actor, "_statusEngine", status);
            Set(actor, "_animationEngine", animations);
            Set(actor, "_targetFinder", targets);
            Set(actor, "_damageCalculator", damage);
            Set(actor, "_rigidBody", body);
            Set(actor, "_collider", collider);
            Set(actor, "_attribute", attributes);
            Set(actor, "_graphicTrans", graphic.transform);
            Set(actor, "_defaultState", new TypeReferences.ClassTypeReference(typeof(ActorIdleState).AssemblyQualifiedName));
            go.AddComponent<ActorIdleState>();
            go.AddComponent<ActorCastSkillState>();
            go.AddComponent<ActorHurtState>();
            Set(go.AddComponent<ActorWinState>(), "_animation", "win");
            go.AddComponent<ActorDeathState>();
            if (hero)
            {
                Set(actor, "_playerInput", go.AddComponent<PlayerInput>());
                go.AddComponent<CollectAllItems>();
                go.AddComponent<HeroSwordUpgrade>();
                go.AddComponent<ActorLootState>();
            }
            go.AddComponent<ActorPooling>();
            Set(actor, "_brain", Brain(hero));

            var attack = new GameObject("Attack");
            attack.transform.SetParent(go.transform);
            var skill = attack.AddComponent<MultiTaskSkill>();
            Set(skill, "_id", -1);
            Set(skill, "_cooldown", new TelraNor.Attributes.Attribute { BaseValue = 1f });
            Set(attack.AddComponent<RunningToTargetTask>(), "_range", 0.8f);
            var melee = attack.AddComponent<MeleeTask>();
            Set(melee, "_animations", new[] { "attack" });
            Set(melee, "_eventName", "attack");
            Set(melee, "_hitRange", 1.2f);
            var dealer = attack.AddComponent<DamageDealer>();
            Set(dealer, "_baseDamage", attributes);
            Set(melee, "_damageDealer", dealer);
            if (hero)
                HeroSkills(go, attributes);
            else
                Set(SkillObject<BaseSkill>(go, 6, 1f), "_isLocked", true);
            // The dragon that supports a new team (hero 4) leaves the field by its locked skill 7: a jump up and away.
            if (hero && id == 4)
            {
                var away = new GameObject("Skill7");
                away.transform.SetParent(go.transform);
                var leave = away.AddComponent<MultiTaskSkill>();
                Set(leave, "_id", 7);
                Set(leave, "_isLocked", true);
                Set(leave, "_cooldown", new TelraNor.Attributes.Attribute { BaseValue = 1f });
                var jump = away.AddComponent<Framework.Tasks.JumpToOffsetPosition>();
                Set(jump, "_offset", new Vector3(-20f, 8f, 0f));
                Set(jump, "_duration", 1f);
            }
        }

        // A hero's skills, one composition for every hero, levelled by its upgrader as the game sets the learnt levels
        // (a skill not learnt the game locks): 0 strikes the enemies around its target, 1 shields the team around the
        // hero (DreamShield, on the heroes' status bars), 2 strikes and stuns the enemies around its target; the dash
        // (6), locked until the game unlocks it after a wave, runs a few steps ahead.
        static void HeroSkills(GameObject go, AttributeGroup attributes)
        {
            var upgrade = go.GetComponent<HeroSwordUpgrade>();
            Set(upgrade, "_swordWindDamage", new[] { AreaSkill(go, 0, 8f, 2.5f, attributes, null) });
            var shield = SkillObject<Buff>(go, 1, 12f);
            Set(shield, "_radius", 10f);
            Set(shield, "_statuses", new[] { Resources.Load<GameObject>("Status/Status_DreamShield") });
            Set(upgrade, "_dreamShield", new[] { shield });
            Set(upgrade, "_shockwaveDamage", new[] { AreaSkill(go, 2, 15f, 3f, attributes, Resources.Load<GameObject>("Status/Status_Stun")) });
            var dash = SkillObject<Dash>(go, 6, 5f);
            Set(dash, "_isLocked", true);
            Set(dash, "_favour", 0f);
            Set(dash, "_distance", 3f);
            Set(dash, "_speed", 15f);
            Set(dash, "_castingAnimation", "run");
        }

        // A skill of that id on a child of the fighter, with its cooldown; chosen by the AI before the plain attack.
        static T SkillObject<T>(GameObject go, int id, float cooldown) where T : BaseSkill
        {
            var child = new GameObject("Skill" + id);
            child.transform.SetParent(go.transform);
            var skill = child.AddComponent<T>();
            Set(skill, "_id", id);
            Set(skill, "_favour", 50f);
            Set(skill, "_cooldown", new TelraNor.Attributes.Attribute { BaseValue = cooldown });
            return skill;
        }

        // A skill that runs to its target and, at its strike, deals the attack (times its level's share) to the enemies
        // within the radius, each also given the status when one is named.
        static DamageDealer AreaSkill(GameObject go, int id, float cooldown, float radius, AttributeGroup attributes, GameObject status)
        {
            var skill = SkillObject<MultiTaskSkill>(go, id, cooldown).gameObject;
            Set(skill.AddComponent<RunningToTargetTask>(), "_range", 0.8f);
            var area = skill.AddComponent<AreaDamageTask>();
            Set(area, "_animationName", "attack");
            Set(area, "_eventName", "attack");
            Set(area, "_radius", radius);
            var dealer = skill.AddComponent<DamageDealer>();
            Set(dealer, "_baseDamage", attributes);
            var damage = new TelraNor.Attributes.Attribute();
            damage.OnAfterDeserialize();
            damage.AddModifier(new TelraNor.Attributes.AttributeModifier(0f, TelraNor.Attributes.AttributeModType.PercentMult));
            var source = new DamageSource();
            Set(source, "_damage", damage);
            Set(dealer, "_source", source);
            var effects = new System.Collections.Generic.List<BaseDamageEffect>();
            if (status != null)
            {
                var effect = skill.AddComponent<StatusDamageEffect>();
                effect.StatusPrefab = status;
                effects.Add(effect);
            }
            Set(dealer, "_damageEffects", effects);
            Set(area, "_damageDealer", dealer);
            return dealer;
        }

        // A pet: a fighter of the heroes' side that follows its master (it comes in with its first animation), fights
        // the enemy it finds with its melee attack and picks up what it touches; on no layer that a monster targets.
        static void Pet(GameObject go, int id)
        {
            Fighter(go, id, false);
            go.tag = "Pet";
            go.layer = LayerMask.NameToLayer("Default");
            var actor = go.GetComponent<Actor>();
            Set(actor, "_teamId", 0);
            Set(actor, "_enemyLayerMask", (LayerMask)LayerMask.GetMask("Enemy"));
            // as quick as a hero, to keep up with its master
            var attributes = go.GetComponent<AttributeGroup>();
            Set(attributes, "_attributes", ((AttributeData[])Field(attributes, "_attributes").GetValue(attributes))
                .Select(a => a.Name == "speed" ? new AttributeData("speed", 3f) : a).ToArray());
            Set(go.AddComponent<ActorFollowState>(), "_radius", 1.5f);
            var coming = go.AddComponent<ActorRunAnimationState>();
            Set(coming, "_animation", "idle");
            Set(coming, "_nextState", new TypeReferences.ClassTypeReference(typeof(ActorFollowState).AssemblyQualifiedName));
            go.AddComponent<CollectAllItems>();
            go.AddComponent<Framework.Pet.PetBuffData>();
            var brain = new MachineBrain();
            Set(brain, "_coreTransitions", new[] { Transition<AIWin, ActorWinState>(true) });
            Set(brain, "_globalTransitions", new[] { Transition<AIHasCurrentTarget, ActorFollowState>(false),
                Transition<AISkillBrain, ActorCastSkillState>(true) });
            Set(actor, "_brain", brain);
        }

        // A drop: a trigger that a hero's collider meets, shown once it has landed.
        static void Drop(GameObject go, string tag, string scripts)
        {
            go.tag = tag;
            go.layer = LayerMask.NameToLayer("Item");
            var trigger = go.AddComponent<BoxCollider2D>();
            trigger.isTrigger = true;
            trigger.enabled = !scripts.StartsWith("AllDrop");
            go.AddComponent<Rigidbody2D>().isKinematic = true;
            AddScripts(go, scripts);
        }

        // The fighter's brain: dead -> death, won -> win; with its AI on: loot (heroes), hurt, no target -> idle,
        // else cast a skill.
        static MachineBrain Brain(bool hero)
        {
            var brain = new MachineBrain();
            Set(brain, "_coreTransitions", new[] { Transition<AIDead, ActorDeathState>(true), Transition<AIWin, ActorWinState>(true) });
            var global = new[] { Transition<AIIsHurt, ActorHurtState>(true), Transition<AIHasCurrentTarget, ActorIdleState>(false),
                Transition<AISkillBrain, ActorCastSkillState>(true) };
            Set(brain, "_globalTransitions", hero ? new[] { Transition<AILootItem, ActorLootState>(true) }.Concat(global).ToArray() : global);
            return brain;
        }

        static BrainTransition Transition<TDecision, TState>(bool when) where TDecision : BrainDecision, new()
        {
            var transition = new BrainTransition();
            Set(transition, "_decision", new TDecision());
            Set(transition, when ? "_trueState" : "_falseState", new TypeReferences.ClassTypeReference(typeof(TState).AssemblyQualifiedName));
            return transition;
        }

        // A serialized field as the file holds it (declared on the type or one of its bases).
        static void Set(object target, string name, object value)
        {
            Field(target, name).SetValue(target, value);
        }

        static FieldInfo Field(object target, string name)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field != null)
                    return field;
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }
    }
}

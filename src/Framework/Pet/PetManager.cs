/*
 * Tracks each team's pet data: the members, the member the pet follows, the spawned pet and its
 * buff item. AddTeamMember must run for a team before SpawnPet, because SpawnPet reads the team
 * entry directly. After spawning, NextMaster picks a living member for the pet to follow. When the
 * master's death message arrives, the pet moves to another member or goes idle, and the match
 * result message sets the pet's win flag or makes it idle.
 */
using System.Collections.Generic;
using Framework.Character;
using Framework.Item;
using TelraNor.EventSystem;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Pet
{
    public class PetManager : SingletonMonoBehaviour<PetManager>
    {
        /// <summary>
        /// State for one team. Members keeps the order in which actors joined, and that order
        /// decides who becomes master next.
        /// </summary>
        private class PetTeamData
        {
            public int TeamId;
            public Actor CurrentMaster;
            public List<Actor> Members;
            public Actor CurrentPet;
            public ItemData BuffData;

            public PetTeamData()
            {
                Members = new List<Actor>(3);
            }   

            /// <summary>
            /// Takes the first member in list order that is not the current master, not null and
            /// not dead. The pet switches to running, copies that member's gold percentage, gives
            /// the buff item to them and follows their transform. On the first call CurrentMaster
            /// is null, so the first living member is chosen. If nobody qualifies, the master is
            /// unchanged, and the pet goes idle if that master is missing or dead.
            /// </summary>
            public void NextMaster()
            {
                for (int i = 0; i < Members.Count; i++)
                {
                    var member = Members[i];
                    if (member != CurrentMaster && member != null && !member.Die)
                    {
                        CurrentMaster = member;
                        CurrentPet.ChangeState<ActorRunAnimationState>();
                        CurrentPet.GetComponentInChildren<CollectAllItems>().percentGold = CurrentMaster.GetComponent<CollectAllItems>().percentGold;
                        if (BuffData != null)
                        {
                            
                            ItemManager.Instance.AddItem(CurrentMaster,BuffData);
                        }
                        
                        var followState = CurrentPet.GetState<ActorFollowState>();
                        followState.Target = CurrentMaster.CachedTransform;
                        break;
                    }
                }

                if (CurrentMaster == null || CurrentMaster.Die)
                {
                    CurrentPet.ChangeState<ActorIdleState>();
                }
            }
        }

        [SerializeField] private string[] _petPrefabPaths;
        /// <summary>
        /// Keyed by team id; AddTeamMember creates the entries.
        /// </summary>
        private Dictionary<int, PetTeamData> _teams;

        private void OnEnable()
        {
            Messenger.AddListener<Actor>("acdie", OnActorDie);
            Messenger.AddListener<bool>("result", OnResult);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<Actor>("acdie", OnActorDie);
            Messenger.RemoveListener<bool>("result", OnResult);
        }

        private void OnResult(bool win)
        {
            // A team without a pet (no pet equipped: SpawnPet spawns none) has nothing to tell.
            if (win)
            {
                // The flag is read from team 0's side: on a win team 0's pet gets Win set and team
                // 1's pet goes idle; on a loss the roles swap.
                if (_teams[0].CurrentPet != null)
                    _teams[0].CurrentPet.Win = true;
                if (_teams.ContainsKey(1) && _teams[1].CurrentPet != null)
                {
                     _teams[1].CurrentPet.ChangeState<ActorIdleState>();
                }
            }
            else
            {
                if (_teams[0].CurrentPet != null)
                    _teams[0].CurrentPet.ChangeState<ActorIdleState>();
                if (_teams.ContainsKey(1) && _teams[1].CurrentPet != null)
                {
                    _teams[1].CurrentPet.Win = true;
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _teams = new Dictionary<int, PetTeamData>(2);
        }

        /// <summary>
        /// Appends the actor to an existing team, or creates the team with the actor as its first
        /// member.
        /// </summary>
        public void AddTeamMember(Actor actor, int teamId = 0)
        {
            if (_teams.ContainsKey(teamId))
            {
                _teams[teamId].Members.Add(actor);
            }
            else
            {
                var teamData = new PetTeamData();
                teamData.TeamId = teamId;
                teamData.Members.Add(actor);
                _teams.Add(teamId, teamData);
            }
        }

        /// <summary>
        /// Ids outside the prefab path array are ignored, and so is a prefab that fails to load
        /// from Resources. The pet spawns at the master's position with movement bounds, unstuck
        /// and obstacle detection turned off. It copies the master's UI reference and gold
        /// percentage, checking the gameplay UI before the gold dungeon UI. The master argument
        /// only supplies the position and the first follow target; NextMaster then picks the team's
        /// first living member, which may be a different actor.
        /// </summary>
        public void SpawnPet(int id, Actor master, int teamId = 0)
        {
            if (_petPrefabPaths == null || id < 0 || id >= _petPrefabPaths.Length)
                return;
            var path = "BaseFramework/Prefabs/Pet/" + _petPrefabPaths[id];
            var prefab = Resources.Load<GameObject>(path);
            if (prefab != null)
            {
                var teamData = _teams[teamId];
                var actor = prefab.Spawn<Actor>(master.CachedTransform.position, Quaternion.identity);
                if (actor != null)
                {
                    teamData.CurrentPet = actor;
                    actor.MovementEngine.UsingMovementBound = false;
                    actor.MovementEngine.UsingUnstuck = false;
                    actor.MovementEngine.UsingObstacleDetection = false;
                    var followState = actor.GetState<ActorFollowState>();
                    followState.Target = master.CachedTransform;
                    CollectAllItems sourceCollect = master.GetComponent<CollectAllItems>();
                    CollectAllItems collectAllItems = actor.GetComponentInChildren<CollectAllItems>();
                    if (sourceCollect._UIGamePlay != null)
                    {
                        collectAllItems._UIGamePlay = sourceCollect._UIGamePlay;
                        collectAllItems.percentGold = sourceCollect.percentGold;
                    } 
                    else if (sourceCollect._UIGoldDungeon != null)
                    {
                        collectAllItems._UIGoldDungeon = sourceCollect._UIGoldDungeon;
                        collectAllItems.percentGold = sourceCollect.percentGold;
                    }
                    var petBuffData = actor.GetComponent<PetBuffData>();
                    // BuffData is set before NextMaster so that the chosen master receives the
                    // item.
                    teamData.BuffData = petBuffData.PetItemData;
                    teamData.NextMaster();
                }
            }
        }

        /// <summary>
        /// Only the current master's death triggers a change; deaths of other members, or of actors
        /// whose team is unknown, are ignored.
        /// </summary>
        private void OnActorDie(Actor actor)
        {
            if (actor == null || !_teams.ContainsKey(actor.TeamId))
                return;
            var teamData = _teams[actor.TeamId];
            if (actor == teamData.CurrentMaster)
            {
                teamData.NextMaster();
            }
        }
    }
}

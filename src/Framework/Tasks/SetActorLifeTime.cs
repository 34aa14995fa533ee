/*
 * Writes a lifetime between 0 and 1000 into a LifeTimeActor when the task begins, then completes
 * immediately.
 */
using System;
using TelraNor.TaskManagement;
using UnityEngine;
using Framework.Character;

namespace Framework.Tasks
{
    public class SetActorLifeTime : Task
    {
        [SerializeField, Range(0f, 1000f)] private float _lifeTime;
        [SerializeField] private LifeTimeActor _actor;

        public override void Begin()
        {
            base.Begin();

            _actor.LifeTime = _lifeTime;
            IsCompleted = true;
        }
    }
}

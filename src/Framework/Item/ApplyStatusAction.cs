/*
 * Item action that hands the configured status prefabs to the actor's status engine, passing this
 * object and its instance id as the source.
 */
using UnityEngine;
using Framework.Character;

namespace Framework.Item
{
    public class ApplyStatusAction : BaseItemAction
    {
        [SerializeField]
        private GameObject[] _statusPrefabs;

        public override void Apply(Actor actor)
        {
            actor.StatusEngine.AddStatuses(gameObject, gameObject.GetInstanceID(), _statusPrefabs);
        }
    }
}

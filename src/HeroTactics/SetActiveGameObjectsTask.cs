/*
 * A task that, on Begin, sets every listed GameObject active or inactive according to one
 * serialized flag and marks itself completed in the same call.
 */
using TelraNor.TaskManagement;
using UnityEngine;

namespace HeroTactics
{
    public class SetActiveGameObjectsTask : Task
    {
        [SerializeField]
        private bool _active;

        [SerializeField]
        private GameObject[] _gameObjects;

        public override void Begin()
        {
            base.Begin();

            foreach (GameObject obj in _gameObjects)
            {
                obj.SetActive(_active);
            }

            IsCompleted = true;
        }

    }
}

/*
 * Shows or hides a pathfinding obstacle, adds it to or removes it from the GridManager instance,
 * then completes.
 */
using TelraNor.TaskManagement;
using UnityEngine;
using TelraNor.Util;
using Framework.PathFinding;

namespace Framework.Tasks
{
    public class SetActiveObstacle : Task
    {
        [SerializeField] private Blockable _obstacle;
        [SerializeField] private bool _active;

        public override void Begin()
        {
            base.Begin();
            _obstacle.gameObject.SetActive(_active);

            if (_active) {
                GridManager.Instance.AddObstacle(_obstacle);
            } else {
                GridManager.Instance.RemoveObstacle(_obstacle);
            }
            // Runs after either branch, so the grid handles its obstacles once the add or remove
            // is done.
            GridManager.Instance.InitializeObstacles();

            IsCompleted = true;
        }
    }
}

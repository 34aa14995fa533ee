/*
 * Swaps the sprite shown by a SpriteRenderer when the task begins, and completes immediately. A
 * null sprite leaves the renderer showing nothing.
 */
using TelraNor.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class ChangeSpriteTask : Task
    {
        [SerializeField] private SpriteRenderer _renderer;
        [SerializeField] private Sprite _sprite;

        public override void Begin()
        {
            base.Begin();
            _renderer.sprite = _sprite;
            IsCompleted = true;
        }
    }
}

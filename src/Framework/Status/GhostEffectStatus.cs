/*
 * Turns on a Spine SkeletonGhost effect found under the parent object and recolours it while
 * running, then disables it and restores the saved colour on end.
 */
using UnityEngine;
using Spine.Unity.Modules;

namespace Framework.Status
{
    public class GhostEffectStatus : BaseStatus
    {
        [SerializeField]
        private Color _color;

        private SkeletonGhost _ghostEffect;
        private Color _defaultColor;

        public override void StartStatus()
        {
            base.StartStatus();

            _ghostEffect = CachedTransform.parent.GetComponentInChildren<SkeletonGhost>();
            if (_ghostEffect != null)
            {
                _ghostEffect.enabled = true;
                // The colour in use before this status started is saved so End can put it back.
                _defaultColor = _ghostEffect.color;
                _ghostEffect.color = _color;
            }
        }

        protected override void End()
        {
            base.End();

            if (_ghostEffect != null)
            {
                _ghostEffect.enabled = false;
                _ghostEffect.color = _defaultColor;
            }
        }
    }
}

/*
 * Shows or hides its first child along with the base renderer, so it needs at least one child.
 */
using UnityEngine;

namespace Framework.Status
{
    public class GraphicStatus : BaseStatus
    {
        public override void SetActiveRenderer(bool active)
        {
            base.SetActiveRenderer(active);
            this.transform.GetChild(0).gameObject.SetActive(active);
        }
    }
}

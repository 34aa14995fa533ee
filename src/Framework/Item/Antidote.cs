/*
 * A trigger pickup that clears every negative status on a collider carrying a StatusEngine, then
 * returns itself to the pool; other colliders leave it in place.
 */
using Framework.Status;
using UnityEngine;

namespace Framework.Item
{
	public class Antidote : MonoBehaviour
	{
		private void OnTriggerEnter2D(Collider2D collider)
		{
            var engine = collider.GetComponent<StatusEngine>();
            if (engine != null)
            {
                engine.ClearAllNegativeStatuses(false);
                PoolFactory.Despawn(gameObject);
            }
        }
	}
}

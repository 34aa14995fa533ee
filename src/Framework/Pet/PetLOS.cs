/*
 * A trigger on a pet that passes each entering collider on the item layer to the loot state as
 * something to collect; colliders on other layers are ignored.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Pet
{
    public class PetLOS : MonoBehaviour
    {
        [SerializeField] private ActorLootState _lootState;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.layer != Constants.LAYER_ITEM)
                return;
            
            _lootState.AddItem(other.transform);
        }
    }
}

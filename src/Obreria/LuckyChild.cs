/*
 * When a 2D trigger enters a type 0 child, that child reports its sibling index to
 * LuckyCircle.Instance as the selected reward. Start also caches the same index in myIndex.
 */
using UnityEngine;

namespace Obreria
{
    public class LuckyChild : MonoBehaviour
    {
        public int type;
        public DotForSound[] pointCollider;
        int myIndex;
        private void Start()
        {
            myIndex = transform.GetSiblingIndex();
        }
        private void OnTriggerEnter2D(Collider2D other)
        {
            if(type == 0)
            {
                LuckyCircle.Instance.SelectedReward = transform.GetSiblingIndex();
            }
        }
    }
}

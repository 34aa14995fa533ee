/*
 * Base for items, where ItemManager sets Id and Actor, calls Begin when attributes are ready,
 * Execute every frame and End on removal.
 */
using UnityEngine;
using Framework.Character;

namespace Framework.Item
{
    public abstract class BaseItem : MonoBehaviour
    {
        public int Id { get; set; }
        public Actor Actor { get; set; }
        public abstract void Begin();
        public abstract void Execute();
        public abstract void End();
    }
}

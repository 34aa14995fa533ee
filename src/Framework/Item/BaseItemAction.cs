/*
 * Base for item effects that are applied to a given actor through Apply.
 */
using UnityEngine;
using Framework.Character;

namespace Framework.Item
{
    public abstract class BaseItemAction : MonoBehaviour
    {
        public abstract void Apply(Actor actor);
    }
}

/*
 * Abstract component whose subclasses set a minion actor's attributes from its master actor.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Attributes
{
    public abstract class BaseMinionAttributeSetter : MonoBehaviour
    {
        public abstract void SetAttributes(Actor minion, Actor master);
    }
}

/*
 * Abstract component that damage-dealing behaviours derive from; subclasses implement three
 * DealDamage overloads, two of which also report flags through out parameters.
 */
using Framework.Character;
using UnityEngine;

public abstract class BaseDamageDealer : MonoBehaviour
{
    public abstract bool DealDamage(Actor attacker, Actor defender, int sourceSkillId);

    public abstract bool DealDamage(Actor attacker, Actor defender, int sourceSkillId, out bool lastHit);

    public abstract bool DealDamage(Actor attacker, Actor defender, int sourceSkillId, out bool lastHit, out bool crit);
}

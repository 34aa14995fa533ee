/*
 * A skill or skill task that summons minions and keeps the list of those still alive.
 */
using System.Collections.Generic;
using Framework.Character;

namespace Framework.Skill
{
    public interface ISummonSkill
    {
        List<Actor> Minions { get; }
    }
}

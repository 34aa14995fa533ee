/*
 * Base of the talents TalentManager spawns for a team: it receives the team's actors in Players,
 * then Begin once and Run every frame while the battle goes on.
 */
using System.Collections.Generic;
using Framework.Character;
using UnityEngine;

namespace Framework.Talent
{
    public abstract class BaseTalent : MonoBehaviour
    {
        private List<Actor> _players;

        /// <summary>
        /// The actors of the team the talent works for; never null.
        /// </summary>
        public List<Actor> Players
        {
            get
            {
                if (_players == null)
                {
                    _players = new List<Actor>();
                }
                return _players;
            }
            set
            {
                _players = value;
            }
        }

        public virtual void Begin()
        {
        }

        public virtual void Run()
        {
        }
    }
}

/*
 * Connects an actor's attribute group to its health, movement speed and skill cooldowns. Awake
 * caches the Actor, every BaseMovementEngine on the object and one cooldown modifier. Start runs
 * after Awake. It clamps attribute ranges, hands the modifier to each skill, and subscribes
 * listeners. It then fills health from hp and broadcasts the actor. The listeners push later
 * attribute changes into health, the movement engines and the skills.
 */
namespace Framework.Attributes
{
	using UnityEngine;
	using Framework.Character;
	using Framework.Skill;
	using TelraNor.EventSystem;
	using TelraNor.Attributes;

	[DisallowMultipleComponent]
	public class ActorAttributeUpdater : MonoBehaviour 
	{
		Actor _actor;
		BaseMovementEngine[] _movementEngines;
		/// <summary>
		/// One modifier object is given to every skill in Start; OnUpdateCooldownReduction writes
		/// its Value.
		/// </summary>
		AttributeModifier _cooldownMod;
		
		/// <summary>
		/// When false, time cd changes are not copied to the skill with Id -1.
		/// </summary>
		[SerializeField] bool _syncAttackCooldown = true;
		
		void Start()
		{
			AttributeGroup attribute = _actor.Attribute;
			
			attribute.SetAttributeMaxValue("antimagic", 1f);
			attribute.SetAttributeMaxValue("armor pen", 1f);
			attribute.SetAttributeMaxValue("crit", 1f);
			attribute.SetAttributeMaxValue("evasion", 1f);
			attribute.SetAttributeMaxValue("hurt chance", 1f);
			attribute.SetAttributeMaxValue("moving_chance", 1f);
			attribute.SetAttributeMinValue("speed", 0.3f);
			attribute.SetAttributeMinValue("scale_atk", 0.3f);
			attribute.SetAttributeMinValue("scale_speed", 0.3f);
			attribute.SetAttributeMinValue("speed", 1f);
			// Only skills in AllSkills when Start runs receive the modifier here.
			foreach(BaseSkill s in _actor.SkillEngine.AllSkills)
				s.AddCooldownModifier(_cooldownMod);
			
			attribute.AddListener("hp", OnUpdateHealth);
			attribute.AddListener("speed", OnUpdateSpeed);
			if(_syncAttackCooldown)
				attribute.AddListener("time cd", OnUpdateCooldown);
			attribute.AddListener("cd mod", OnUpdateCooldownReduction);
			
			// Health starts full: max and current both take the hp attribute value, then
			// Initialized is set.
			_actor.Health.MaxHealth = _actor.Attribute.GetAttributeValue("hp");
			_actor.Health.CurrentHealth = _actor.Health.MaxHealth;
			_actor.Health.Initialized = true;
			
			// The broadcast comes last, after health is set up.
			Messenger.Broadcast("dai", _actor);
		}
		void Awake()
		{
			_movementEngines = GetComponents<BaseMovementEngine>();
			_actor = GetComponent<Actor>();
			_cooldownMod = new AttributeModifier(0f, AttributeModType.PercentAdd);
		}
		/// <summary>
		/// Restores full health from the current hp attribute, repeating the health setup at the
		/// end of Start.
		/// </summary>
		public void Reset()
		{
			_actor.Health.Reset();
			_actor.Health.MaxHealth = _actor.Attribute.GetAttributeValue("hp");
			_actor.Health.CurrentHealth = _actor.Health.MaxHealth;
			_actor.Health.Initialized = true;
		}
		void OnUpdateCooldown(float value)
		{
			// Only the skill with Id -1 takes the attribute as its cooldown; actors without that
			// skill ignore the change.
			if(_actor.SkillEngine.HasSkillId(-1))
				_actor.SkillEngine.GetSkillById(-1).Cooldown = value;
		}
		void OnUpdateHealth(float value)
		{
			// Only MaxHealth changes; CurrentHealth is left as it is.
			_actor.Health.MaxHealth = value;
		}
	    void OnUpdateSpeed(float value)
		{
			// Every cached movement engine gets the same speed.
			foreach(BaseMovementEngine m in _movementEngines)
				m.Speed = value;
		}
		void OnUpdateCooldownReduction(float value)
		{
			// The value is stored negated, so a cd mod of 0.25 sets the modifier's Value to -0.25.
			_cooldownMod.Value = -value;
		}
	}
}

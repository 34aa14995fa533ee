/*
 * Lets a skill cost health: a fraction of the owner's maximum health plus a flat amount, worked
 * out again on each call. CanCast tests that cost against current health, and Consume broadcasts
 * it before subtracting it.
 */
using Framework.Character;
using Framework.Skill;
using TelraNor.EventSystem;
using UnityEngine;

public class BloodMagicCost : BaseSkillCost
{
	[SerializeField] private IHealth _health;

	[SerializeField] [Range(0f, 1f)] private float _percentage;

	[SerializeField] private float _flatHealth;

	public float HealthPercentageCost
	{
		get { return _percentage; }
		set { _percentage = value; }
	}

	public float HealthFlatCost
	{
		get { return _flatHealth; }
		set { _flatHealth = value; }
	}

	public override bool CanCast()
	{
		float value = _percentage*_health.MaxHealth + _flatHealth;
		// Equal health fails, so health stays above zero whenever CanCast passes before Consume.
		// For example, 0.1 of 200 plus 5 costs 25, so 25 current health cannot cast.
		if (_health.CurrentHealth <= value)
		{
			return false;
		}
		return true;
	}

	public override bool Consume()
	{
		float num = _percentage*_health.MaxHealth + _flatHealth;
		Debug.Log("Consume " + num);
		Messenger.Broadcast<int, float>("sachealth", _health.gameObject.GetInstanceID(), num);
		_health.CurrentHealth -= num;
		return true;
	}
}

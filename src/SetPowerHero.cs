/*
 * Combines nine hero stats into one weighted power score; integer division truncates each divided
 * term.
 */
using I2.Loc;
using UnityEngine;

public class SetPowerHero : MonoBehaviour
{
	public int CalculatePower(int _dmg,int _hp,int _spd,int _critR,int _critD,int _armor,int _antimagic,int _atkSpd,int _dodge)
	{
		int _power = 0;

		_power = _dmg * 5 / 2 + _hp / 2 + _spd + _critR / 2 + _critD * 2 + _armor + _antimagic / 2 + _atkSpd + _dodge / 2;
		return _power;
	}
}

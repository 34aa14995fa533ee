/*
 * Holds inspector settings for a stepped throw and caches its transform on Awake. No motion is
 * driven here.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TelraNor.Bullet2D
{
	public class BounceThrowMovement : MonoBehaviour
	{
		[SerializeField] float _range;
		[SerializeField] int _steps;
		[SerializeField] float _initialStepX;
		[SerializeField] float _initialStepY;
		[SerializeField] float _xLossPerStep;
		[SerializeField] float _yLossPerStep;

		Transform _trans;

		void Awake() {
			_trans = transform;
		}
	}
}

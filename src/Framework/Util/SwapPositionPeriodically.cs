/*
 * Every _period seconds, rotates the positions of _transforms by one place: each transform takes
 * the next one's position, and the last takes the first's saved position. For example, positions
 * A, B, C become B, C, A.
 */
using UnityEngine;
using TelraNor.Coroutine;

namespace Framework.Util
{
	public class SwapPositionPeriodically : MonoBehaviour
	{
		[SerializeField] private Transform[] _transforms;
		[SerializeField, Range(0f, 10f)] private float _period;
		private float _timer;
		private void OnEnable()
		{
			_timer = 0f;
		}
		private void Update()
		{
			_timer = _timer + Time.deltaTime;
			if (_timer >= _period)
			{
				_timer = 0f;
				Vector3 firstPos = _transforms[0].position;
				for (int i = 0; i < _transforms.Length; i++)
				{
					int nextIndex = i == _transforms.Length - 1 ? 0 : i + 1;
					if (nextIndex != 0) _transforms[i].position = _transforms[nextIndex].position;
					else _transforms[i].position = firstPos;
				}
			}
		}
	}
}

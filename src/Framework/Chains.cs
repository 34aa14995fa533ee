/*
 * Connects an arc effect between two transforms. Connect replaces the arc's first two shape
 * transforms, the position properties read those transforms back, and Disconnect returns the whole
 * object to the pool.
 */
using UnityEngine;

namespace Framework
{
	public class Chains : MonoBehaviour
	{
		[SerializeField]
		private ArcReactor_Arc _line;

		public Vector3 StartPosition
		{
			get
			{
				return _line.shapeTransforms[0].position;
			}
		}

		public Vector3 EndPosition
		{
			get
			{
				return _line.shapeTransforms[1].position;
			}
		}

		private void Awake()
		{
			// If nothing was assigned in the inspector, it falls back to an arc component on the
			// same object.
			if (_line == null)
			{
				_line = GetComponent<ArcReactor_Arc>();
			}
		}

		public void Connect(Transform start, Transform end)
		{
			_line.shapeTransforms[0] = start;
			_line.shapeTransforms[1] = end;
		}

		public void Disconnect()
		{
			PoolFactory.Despawn(gameObject);
		}
	}
}

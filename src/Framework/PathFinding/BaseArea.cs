/*
 * Base for shaped regions that register with the area manager on Start and expose a group id, a
 * score and a cached transform to queries. Subclasses supply the point test and an escape
 * direction; OwnerTransform, SourcePosition and Direction are plain settable properties.
 */
using TelraNor.Util;
using UnityEngine;

namespace Framework.PathFinding
{
	public abstract class BaseArea : MonoBehaviour
	{
		[SerializeField]
		private int _groupId;
		[SerializeField]
		private float _score;

		private Transform _trans;

		public Transform OwnerTransform
		{
			get;
			set;
		}

		public int GroupId
		{
			get
			{
				return _groupId;
			}
			set
			{
				_groupId = value;
			}
		}

		public float Score
		{
			get
			{
				return _score;
			}
			set
			{
				_score = value;
			}
		}

		public Vector3 SourcePosition
		{
			get;
			set;
		}

		public Vector3 Direction
		{
			get;
			set;
		}

		public Transform CachedTransform
		{
			get
			{
				return _trans;
			}
		}

		public bool IsActive
		{
			get
			{
				return gameObject.activeInHierarchy;
			}
		}

		/// <summary>
		/// Subclasses that override Awake must call this, or CachedTransform stays null.
		/// </summary>
		protected virtual void Awake()
		{
			_trans = transform;
		}

		protected virtual void Start()
		{
			SingletonMonoBehaviour<AreaManager>.Instance.AddArea(this);
		}

		public abstract bool Contains(Vector3 position);

		public abstract Vector3 ClosestGetOutDirection(Vector3 position, Vector3 avoidPosition);
	}
}

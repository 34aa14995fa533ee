/*
 * Hatches an egg into a randomly chosen monster and waits for that monster's health to reach zero.
 * Spawn picks a prefab by weight, gives the monster a status owned by the egg, puts it on the
 * egg's team, and hides the egg's graphic and health bar. When the "hzero" handler sees that
 * monster drop, it moves the capture target to where the monster was, releases it, restores the
 * egg's visuals and despawns the egg.
 */
using TelraNor.EventSystem;
using TelraNor.Util;
using UnityEngine;

namespace Framework.Character
{
	public class Egg : MonoBehaviour
	{
		[SerializeField]
		private GameObject _releaseEffect;
		[SerializeField]
		private GameObject _status;
		[SerializeField]
		private GameObject[] _prefabs;
		[SerializeField]
		private float[] _weights;

		private Actor _monster;
		private Actor _actor;
		private CaptureTarget _capturer;

		private void OnEnable()
		{
			Messenger.AddListener<int>("hzero", OnHealthZero);
		}

		private void OnDisable()
		{
			Messenger.RemoveListener<int>("hzero", OnHealthZero);
		}

		private void Awake()
		{
			_actor = GetComponent<Actor>();
			_capturer = GetComponent<CaptureTarget>();
		}

		public void Spawn()
		{
			// The returned index is used on _prefabs, so _weights needs one entry per prefab, in
			// the same order.
			int index = MathUtils.RandomCollectionIndexByChance(_weights, false);
			_monster = PoolFactory.Spawn<Actor>(_prefabs[index], transform.position, Quaternion.identity);
			_monster.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _status, true);
			_monster.ChangeTeam(_actor.TeamId);

			_actor.SetActiveGraphic(false);
			_actor.SetActiveHealthBar(false);
		}

		private void OnHealthZero(int id)
		{
			// Health-zero messages arrive for every actor, so the handler acts only on the spawned
			// monster's instance id.
			if (_monster != null && _monster.gameObject.GetInstanceID() == id)
			{
				if (_releaseEffect != null)
				{
					PoolFactory.Spawn(_releaseEffect, _monster.CachedTransform.position, Quaternion.identity);
				}

				_capturer.Target.MovementEngine.Teleport(_monster.CachedTransform.position);
				_capturer.Release();
				_monster = null;

				_actor.SetActiveGraphic(true);
				_actor.SetActiveHealthBar(true);
				PoolFactory.Despawn(gameObject);
			}
		}
	}
}

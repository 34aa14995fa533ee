/*
 * Skill that runs a colour-memory round as a coroutine. Each round picks a target colour, paints
 * the areas in shuffled colours, rotates and flashes them, then blanks them and strikes every
 * in-sight enemy outside the area left holding the target colour. Rounds repeat until
 * NUMBER_OF_TARGET_COLOR_PER_CAST colours are used or no enemy is in sight. OnExit stops the
 * coroutine, restores the collider, hides the areas, despawns the timer and marks the DrTampActor
 * caster as Vulnerable and AfterSkill3.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraNor.Coroutine;
using Framework.Damage;
using Framework.Character;

namespace Framework.Skill
{
	public class HiddenColorLightningSkill : BaseSkill
	{
		[SerializeField] private GameObject _timer;
		[SerializeField] private GameObject _effect;
		[SerializeField] private Transform[] _spawnEffectPoints;
		[SerializeField] private DamageDealer _damageDealer;
		[SerializeField, Range(0f, 10f)] private float _delaySpawnCircles;
		[SerializeField, Range(0f, 10f)] private float _waitForSwappingColor;
		[SerializeField, Range (0f, 10f)] private float _swapColorTotalDuration;
		[SerializeField, Range (1f, 100f)] private int _swapNumber;
		[SerializeField, Range (0f, 10f)] private float _flashingDuration;
		[SerializeField, Range (0f, 100f)] private float _flashingStepDuration;
		[SerializeField, Range (0f, 10f)] private float _waitForLightningStrike;
		[SerializeField] private Color[] _colors;
		[SerializeField] private SpriteRenderer[] _areas;
		[SerializeField] private string[] _lightingStrikeAnimations;
		private CoroutineHandle _corHandler;
		private List<Color> _remainingColors;
		private List<Color> _remainingTargetColors;
		private GameObject _timerObject;
		private const int NUMBER_OF_TARGET_COLOR_PER_CAST = 2;
		public override void UnityAwake()
		{
			base.UnityAwake();
			_remainingColors = new List<Color>(4);
			_remainingTargetColors = new List<Color>(4);
		}
		protected override void OnCasting()
		{
			base.OnCasting();
			Caster.SetActiveCollider(false);
			_remainingTargetColors.Clear();
			// Each cast refills the target pool from _colors, so no colour is picked twice within
			// one cast.
			_remainingTargetColors.AddRange(_colors);
			_corHandler = Timing.RunCoroutine(_Cast());
		}
		protected override void OnExit()
		{
			base.OnExit();
			Caster.SetActiveCollider(true);
			Timing.KillCoroutines(_corHandler);
			DrTampActor tamp = Caster as DrTampActor;
			tamp.Vulnerable = true;
			tamp.AfterSkill3 = true;
			if (_timerObject != null) PoolFactory.Despawn(_timerObject);
			_timerObject = null;
			for (int i = 0; i < _areas.Length; i++) _areas [i].enabled = false;
		}
		private IEnumerator<float> _Cast()
		{
			// For example, with four colours the loop runs while more than 2 remain, which allows
			// at most two rounds.
			while (_remainingTargetColors.Count > _colors.Length - NUMBER_OF_TARGET_COLOR_PER_CAST &&
				Caster.TargetFinder.HasEnemyInSight)
			{
				// Play animation
				Caster.AnimationEngine.ChangeAnimation(CastingAnimation, true);
				// Get target color
				int targetIndex = Random.Range(0, _remainingTargetColors.Count);
				Color targetColor = _remainingTargetColors[targetIndex];
				_remainingTargetColors.RemoveAt(targetIndex);
				// Spawn circles
				yield return Timing.WaitForSeconds(_delaySpawnCircles);
				// Change circles' color
				_remainingColors.Clear();
				_remainingColors.AddRange(_colors);
				// Shuffles _colors onto the first _colors.Length areas, using each colour once;
				// indexing requires _areas to be at least as long as _colors.
				for (int i = 0; i < _colors.Length; i++)
				{
					int index = Random.Range(0, _remainingColors.Count);
					Color c = _remainingColors[index];
					_remainingColors.RemoveAt(index);
					_areas[i].color = c;
				}
				// Enable circles
				for (int i = 0; i < _areas.Length; i++) _areas[i].enabled = true;
				// Wait for swapping color
				yield return Timing.WaitForSeconds(_waitForSwappingColor);
				// Run swapping color
				float stepDuration = _swapColorTotalDuration / _swapNumber;
				for (int i = 0; i < _swapNumber; i++)
				{
					Color firstColor = _areas[0].color;
					// Each swap rotates the colours one place: area j takes area j+1's colour, and
					// the last area takes area 0's saved colour.
					for (int j = 0; j < _colors.Length; j++)
					{
						int nextIndex = j == _colors.Length - 1 ? 0 : j + 1;
						if (nextIndex != 0) _areas[j].color = _areas[nextIndex].color;
						else _areas[j].color = firstColor;
					}
					yield return Timing.WaitForSeconds(stepDuration);
				}
				// Flash color
				float stepNumber = _flashingDuration / _flashingStepDuration;
				for (int i = 0; i < stepNumber; i++)
				{
					for (int j = 0; j < _colors.Length; j++) _areas[j].enabled = false;
					yield return Timing.WaitForSeconds(_flashingStepDuration / 2);
					for (int j = 0; j < _colors.Length; j++) _areas[j].enabled = true;
					yield return Timing.WaitForSeconds(_flashingStepDuration / 2);
				}
				// Lightning strike
				SpriteRenderer targetArea = null;
				for (int i = 0; i < _areas.Length; i++)
				{
					if (_areas[i].color == targetColor)
					{
						targetArea = _areas[i];
						break;
					}
				}
				// Every area is blanked to white with the alpha of the first colour, so only
				// memory tells where the target colour went.
				Color hiddenColor = ColorValue.WHITE;
				hiddenColor.a = _colors[0].a;
				// Hidden above color
				for (int i = 0; i < _colors.Length; i++) _areas[i].color = hiddenColor;
				// Spawn timer
				if (_timerObject != null) PoolFactory.Despawn(_timerObject);
				_timerObject = PoolFactory.Spawn(_timer, Vector3.zero, Quaternion.identity);
				// Play animation
				int animIndex = 0;
				// Maps the target colour to its index in _colors to choose the strike animation;
				// only the first four colours are checked, and any other colour falls back to
				// index 0.
				if (targetColor == _colors[0]) animIndex = 0;
				else if (targetColor == _colors[1]) animIndex = 1;
				else if (targetColor == _colors[2]) animIndex = 2;
				else if (targetColor == _colors[3]) animIndex = 3;
				Caster.AnimationEngine.ChangeAnimation(_lightingStrikeAnimations[animIndex], true);
				yield return Timing.WaitForSeconds(_waitForLightningStrike);
				// Lightning strike
				for (int i = 0; i < _spawnEffectPoints.Length; i++)
				{
					PoolFactory.Spawn(_effect, _spawnEffectPoints[i].position, Quaternion.identity);
				}
				Collider2D collider = targetArea.GetComponent <Collider2D>();
				foreach (Framework.Character.Actor actor in Caster.TargetFinder.InSightEnemy)
				{
					// Enemies standing on the target area's collider are spared; every other enemy
					// in sight is hit.
					if (!collider.OverlapPoint(actor.CachedTransform.position)) _damageDealer.DealDamage(Caster, actor, Id);
				}
				// Yields one frame before the loop condition decides whether another round runs.
				yield return 0f;
			}
			IsExecuting = false;
		}
	}
}

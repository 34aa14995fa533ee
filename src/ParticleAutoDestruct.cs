/*
 * Returns its object to the pool once _duration seconds have been counted, using scaled or
 * unscaled time. The inspector button sets _duration to the longest main duration among the
 * particle systems on this object and its children.
 */
using UnityEngine;
using TelraNor.Inspector;

public class ParticleAutoDestruct : MonoBehaviour {

    [SerializeField, Button("Calculate Duration", "CalculateDuration"), Comment("Finding the much duration needed to play completely particle effect. It accounts all particle system in children.")]
    private float _duration = 0;

    [SerializeField]
    private bool _unscaledTime;

    private float _counter = 0f;

    /// <summary>
    /// Resetting on disable restarts the countdown when a pooled instance is reused.
    /// </summary>
    private void OnDisable()
        => _counter = 0f;

    private void Update () {
        _counter += _unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if(_counter >= _duration)
        {
            _counter = 0f;
            PoolFactory.Despawn(gameObject);
        }
    }

    private void CalculateDuration()
    {
        ParticleSystem[] pSystems = GetComponentsInChildren<ParticleSystem>();
        _duration = pSystems[0].main.duration;
        for (int i = 0; i < pSystems.Length; i++)
        {
            if (pSystems[i].main.duration > _duration)
            {
                _duration = pSystems[i].main.duration;
            }
        }
    }
}

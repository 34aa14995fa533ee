/*
 * Plays a slow-motion zoom on an actor when a "cide" message arrives. OnDie points the cinematic
 * camera at the actor, lowers the time scale and starts the tweens. After the given duration,
 * OnDollyZoomFinished restores normal time and zooms back out. OnComplete then turns the camera
 * off and lets the next message start a new sequence.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using Framework.Character;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Cinematic
{
    public class Cinematic : MonoBehaviour
    {
        [SerializeField]
        private ProCamera2D _camera;

        [SerializeField]
        private Transform _cineCamTrans;

        [SerializeField]
        private Camera _cinematicCam;

        [SerializeField]
        private float _timescale;

        [SerializeField]
        private float _zoomAmount;

        [SerializeField]
        private float _defaultFOV = 3f;

        [SerializeField]
        private float _zoomFOV = 2f;

        /// <summary>
        /// Set while a sequence plays; messages arriving in that time are ignored until OnComplete
        /// clears it.
        /// </summary>
        private bool _isRunning;

        void OnEnable()
        {
            Messenger.AddListener<Actor, float>("cide", OnDie);
        }

        void OnDisable()
        {
            Messenger.RemoveListener<Actor, float>("cide", OnDie);
        }

        void Awake()
        {
            _cinematicCam.enabled = false;
        }

        void OnDie(Actor actor, float duration)
        {
            if (actor == null || _isRunning) return;

            _isRunning = true;

            _cineCamTrans.position = actor.CenterPosition;

            _cinematicCam.enabled = true;

            Time.timeScale = _timescale;

            // With a duration of 2, the zoom in takes 1, the time scale climbs back to 1 over 1.5,
            // and the finishing call comes at 2; the tweened values feed orthographicSize.
            LeanTween.value(this.gameObject, _defaultFOV, _zoomFOV, duration / 2)
                .setOnUpdate((float value) => 
                {
                    _cinematicCam.orthographicSize = value;
                });

            LeanTween.value(this.gameObject, _timescale, 1, duration * .75f)
                .setOnUpdate((float value) =>
                {
                    Time.timeScale = value;
                });

            LeanTween.delayedCall(duration, OnDollyZoomFinished);
        }

        private void OnDollyZoomFinished()
        {
            Time.timeScale = 1f;
            LeanTween.value(this.gameObject, _zoomFOV, _defaultFOV, .3f)
                .setOnUpdate((float value) =>
                {
                    _cinematicCam.orthographicSize = value;
                })
                .setOnComplete(OnComplete);
        }

        private void OnComplete()
        {
            _isRunning = false;
            _cinematicCam.enabled = false;
        }
    }
}

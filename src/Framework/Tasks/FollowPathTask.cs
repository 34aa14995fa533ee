/*
 * Moves a transform along a spline through offsets taken relative to its position at Begin. The
 * task completes when the tween finishes.
 */
using System;
using TelraNor.TaskManagement;
using UnityEngine;
using TelraNor.Util;

namespace Framework.Tasks
{
    public class FollowPathTask : Task
    {
        [SerializeField] private Transform _transform;
        [SerializeField] private Transform _bouncingPathRoot;
        [SerializeField, Range(0,10)] private float _duration;
        [SerializeField] private Vector3[] _localPath;

        private Vector3[] _path;

        public override void UnityAwake()
        {
            base.UnityAwake();
            // The two extra slots hold the start position and a repeat of the last point.
            // _localPath needs at least one entry, since Begin reads its last element.
            _path = new Vector3[_localPath.Length + 2];
        }

        public override void Begin()
        {
            base.Begin();
            _path[0] = _transform.position;
            // Example: position P and offsets A and B give the path P, P+A, P+B, P+B.
            _path[_path.Length - 1] = _localPath[_localPath.Length - 1] + _transform.position;
            for (int i = 1; i < _path.Length - 1; i++) {
                _path[i] = _localPath[i - 1] + _transform.position;
            }
            LeanTween.moveSpline(_transform.gameObject, _path, _duration).setOnComplete(()=>{
                IsCompleted = true;
            });
        }
    }
}

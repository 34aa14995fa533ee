/*
 * An axis-aligned rectangle on the x/y plane, given by its low and high x and y edges. It is a
 * class, so a bound read through a property can be changed in place. Contains counts the edges as
 * inside and ignores z.
 */
using System;
using UnityEngine;

namespace TelraNor.Util
{
    [Serializable]
    public class Bound2D
    {
        [SerializeField] private float _xLow;
        [SerializeField] private float _xHigh;
        [SerializeField] private float _yLow;
        [SerializeField] private float _yHigh;

        public float XLow { get { return _xLow; } set { _xLow = value; } }
        public float XHigh { get { return _xHigh; } set { _xHigh = value; } }
        public float YLow { get { return _yLow; } set { _yLow = value; } }
        public float YHigh { get { return _yHigh; } set { _yHigh = value; } }

        public float Width { get { return _xHigh - _xLow; } }

        public Vector3 Center { get { return new Vector3((_xLow + _xHigh) / 2f, (_yLow + _yHigh) / 2f, 0f); } }

        public void Set(float xLow, float xHigh, float yLow, float yHigh)
        {
            _xLow = xLow;
            _xHigh = xHigh;
            _yLow = yLow;
            _yHigh = yHigh;
        }

        public void Copy(Bound2D other)
        {
            if (other != null)
            {
                Set(other._xLow, other._xHigh, other._yLow, other._yHigh);
            }
        }

        public bool Contains(Vector3 position)
        {
            return position.x >= _xLow && position.x <= _xHigh && position.y >= _yLow && position.y <= _yHigh;
        }
    }
}

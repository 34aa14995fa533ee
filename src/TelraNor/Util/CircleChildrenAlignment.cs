/*
 * Spaces the children evenly around a circle of the given radius, centred on this object in the XZ
 * plane, and leaves each child's height unchanged. A red point gizmo is drawn at every child.
 */
using UnityEngine;
using TelraNor.Inspector;

namespace TelraNor.Util
{
    /// <summary>
    /// Aligns the children of this in a circle, MUST BE IN 3D SPACE ON XZ PLANE
    /// </summary>
    public class CircleChildrenAlignment : MonoBehaviour
    {
        [SerializeField] private float _radius;
        [SerializeField][Button( "Align" ,"Align", true )] private int _button;
        
        private void Align()
        {
            // Four children give 90 degrees each, which places child 1 at the radius along +z from
            // the centre.
            var degPerIndex = 360f / transform.childCount;

            for( int i = 0; i < transform.childCount; i++ )
            {
                var child = transform.GetChild( i );
                var currentDeg = i * degPerIndex;
                // Multiplying by 2π/360 converts degrees to radians for Cos and Sin.
                var x = transform.position.x + _radius * Mathf.Cos( ( currentDeg ) * ( 2 * Mathf.PI / 360 ) );
                var z = transform.position.z + _radius * Mathf.Sin( ( currentDeg ) * ( 2 * Mathf.PI / 360 ) );

                var pos = child.position;
                pos.x = x;
                pos.z = z;
                child.position = pos;
            }
        }

        private void OnDrawGizmos()
        {
            for( var i = 0; i < transform.childCount; i++ )
            {
                var child = transform.GetChild( i );
                DebugExtension.DrawPoint( child.position, Color.red, 1f );
            }
        }
    }
}

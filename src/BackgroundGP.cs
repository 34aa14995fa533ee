/*
 * Holds editor-assigned references to three transforms and an obstacle object, with no behaviour
 * of its own.
 */
using UnityEngine;

public class BackgroundGP : MonoBehaviour
{
	public Transform _Land;

	public Transform _Middle;

	public Transform _After;

	public GameObject _Obstacle;
}

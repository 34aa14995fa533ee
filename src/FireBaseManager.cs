/*
 * A component whose Start runs no code.
 */
using UnityEngine;

public class FireBaseManager : MonoBehaviour
{

	void Start()
	{
	}
}

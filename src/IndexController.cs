/*
 * Unity component that stores a single integer index on its GameObject.
 */
using UnityEngine;

public class IndexController : MonoBehaviour
{
    public int index;
}

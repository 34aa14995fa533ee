/*
 * Declares a MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;

public class SkinHeroController : MonoBehaviour
{
    
}

/*
 * Abstract MonoBehaviour with no members, usable only as a base type for derived components.
 */
using UnityEngine;

namespace Framework.TargetFilter
{
	public abstract class TargetGetter : MonoBehaviour
	{
	}
}

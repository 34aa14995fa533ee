/*
 * Component whose Start and Update bodies are empty, so it adds no per-frame work.
 */
using UnityEngine;

namespace Framework.TargetFilter
{
	public class TargetFilter : MonoBehaviour
	{
		void Start()
		{

		}

		void Update()
		{

		}
	}

}

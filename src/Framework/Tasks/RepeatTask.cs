/*
 * A plain MonoBehaviour whose Start and Update are empty, so it does nothing.
 */
using UnityEngine;

namespace Framework.Tasks
{
    public class RepeatTask : MonoBehaviour
    {

        void Start()
        {
            
        }

        void Update()
        {

        }
    }
}

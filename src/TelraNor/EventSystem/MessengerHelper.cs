/*
 * Keeps the object holding this component alive across scene loads from the moment it wakes.
 */
using UnityEngine;

namespace TelraNor.EventSystem
{
    public sealed class MessengerHelper : MonoBehaviour
    {
        private void Awake()
            =>  DontDestroyOnLoad(this.gameObject);
    }
}

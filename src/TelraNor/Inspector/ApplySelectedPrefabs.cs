/*
 * Defines the ApplySelectedPrefabs class with a parameterless constructor.
 */
using UnityEngine;

namespace TelraNor.Inspector
{
    public class ApplySelectedPrefabs
    {
        public ApplySelectedPrefabs()
        {
           
        }
    }
}

/*
 * Forces a full garbage collection whenever this component's Awake runs.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class AutoGC : MonoBehaviour
{
    private void Awake()
    {
        System.GC.Collect();
    }
}

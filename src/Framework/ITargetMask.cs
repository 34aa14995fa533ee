/*
 * Something that hits the layers in a mask (a black hole task, a bullet's payload); adapters copy
 * an owner's enemy layers into it.
 */
using UnityEngine;

namespace Framework
{
    public interface ITargetMask
    {
        LayerMask TargetMask { get; set; }
    }
}

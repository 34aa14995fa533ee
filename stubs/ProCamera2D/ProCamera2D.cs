// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): the 2D camera and the extensions the game touches
// (shake, numeric boundaries, rooms). They hold the values the game sets; the camera does not move by itself.
// The scene's camera carries one target, the shake presets, the boundaries and one room: the stand-ins start so.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [Serializable]
    public class CameraTarget
    {
        public Transform TargetTransform;
    }

    public class ProCamera2D : MonoBehaviour
    {
        public List<CameraTarget> CameraTargets = new List<CameraTarget> { new CameraTarget() };

        public bool FollowHorizontal = true;

        // The game's camera object also holds the boundary and shake extensions it asks for with GetComponent.
        private void Awake()
        {
            if (GetComponent<ProCamera2DNumericBoundaries>() == null)
            {
                gameObject.AddComponent<ProCamera2DNumericBoundaries>();
            }
            if (GetComponent<ProCamera2DShake>() == null)
            {
                gameObject.AddComponent<ProCamera2DShake>();
            }
        }
    }

    [Serializable]
    public struct ShakePreset
    {
        public string Name;
        public float Duration;
    }

    public class ProCamera2DShake : MonoBehaviour
    {
        private static ProCamera2DShake instance;

        // The shake extension of the scene; one is made (on a new object) when the scene has none.
        public static ProCamera2DShake Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<ProCamera2DShake>();
                }
                if (instance == null)
                {
                    instance = new GameObject("ProCamera2DShake").AddComponent<ProCamera2DShake>();
                }
                return instance;
            }
        }

        public List<ShakePreset> ShakePresets = new List<ShakePreset>
        {
            new ShakePreset { Name = "Preset0", Duration = 0.3f },
            new ShakePreset { Name = "Preset1", Duration = 0.4f },
            new ShakePreset { Name = "Preset2", Duration = 0.5f },
            new ShakePreset { Name = "Preset3", Duration = 0.6f }
        };

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        // Nothing is drawn, so nothing moves.
        public void Shake(ShakePreset preset)
        {
        }

        public void SetValuePosCam(Vector3 pos)
        {
        }
    }

    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        public float LeftBoundary;
        public float RightBoundary;
    }

    [Serializable]
    public class Room
    {
        public Rect Dimensions;
    }

    public class ProCamera2DRooms : MonoBehaviour
    {
        public List<Room> Rooms = new List<Room> { new Room() };
    }
}

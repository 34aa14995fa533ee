// Stand-in for UIEffect (Coffee.UIExtensions): the shiny sweep and the captured-image effect; nothing is drawn, the
// components remember that they were played / captured. (src/Coffee/UIExtensions holds the game's demo scripts.)
using UnityEngine;

namespace Coffee.UIExtensions
{
    public class UIShiny : MonoBehaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class UIEffectCapturedImage : MonoBehaviour
    {
        public bool isCaptured { get; private set; }

        public void Capture()
        {
            isCaptured = true;
        }
    }
}

// Stand-in for UIEffect (Coffee.UIExtensions): the shiny sweep and the captured-image effect; nothing is drawn, the
// shiny sweep remembers that it was played. (src/Coffee/UIExtensions holds the game's demo scripts.)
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
        public void Capture()
        {
        }
    }
}

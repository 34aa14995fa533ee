// Stand-in for I2 Localization (I2.Loc): no language data, so each term's translation is the term itself.
// (src/I2/Loc/ScriptLocalization.cs, the game's generated term list, calls GetTranslation.)
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0,
            bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null,
            string overrideLanguage = null)
        {
            return Term;
        }
    }

    // The component that localizes a UI text from its term (nothing to translate here).
    public class Localize : MonoBehaviour
    {
    }
}

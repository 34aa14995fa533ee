// Stand-in for I2 Localization (I2.Loc): no language data, so each term's translation is the term itself, but for
// the terms whose text the code takes apart, which hold a text of the shape the language data gives them.
// (src/I2/Loc/ScriptLocalization.cs, the game's generated term list, calls GetTranslation.)
using System.Text.RegularExpressions;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        // A skill's values at each of its ten levels (InfoSkillHeroController splits the lines, "name: v1/v2/...").
        static readonly Regex SkillInfo = new Regex(@"^HeroSkill/\w+_skillInfo_\d+$");

        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0,
            bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null,
            string overrideLanguage = null)
        {
            // A season's time left, which the code formats with its days, hours and minutes.
            if (Term == "Notification/arenaRemaining") return Term + " {0}d {1}h {2}m";
            return Term != null && SkillInfo.IsMatch(Term) ? "Level: 1/2/3/4/5/6/7/8/9/10" : Term;
        }
    }

    // The component that localizes a UI text from its term (nothing to translate here).
    public class Localize : MonoBehaviour
    {
    }
}

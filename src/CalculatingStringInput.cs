/*
 * On Start, multiplies every underscore-separated number in the six fixed strings by 1.2, rounds
 * each result to a whole number, and logs all six rebuilt strings as one newline-separated block.
 */
using UnityEngine;

public class CalculatingStringInput : MonoBehaviour
{
    private string A;
    string[] arrayStr = new string[6] { "2_8_12_17_22_26_30_35_43_46", "8_13_24_31_43_53_62_70_85_96_124_160", "12_24_36_48_66_79_94_106_130_142_187_242_317_409_533",
                                        "6_19_24_30_35_43_48_55_64_74", "10_36_50_62_70_86_98_113_128_154_199_259", "43_55_73_94_106_130_149_167_192_230_296_388_503_602_655" };
    private void Start()
    {
        Calculate();
    }

    void Calculate()
    {
        string[] arrayCalculate = new string[arrayStr.Length];
        for (int i = 0; i < arrayStr.Length; i++)
        {
            string[] parse = arrayStr[i].Split('_');
            for (int j = 0; j < parse.Length; j++)
            {
                // Each token is parsed as a float, scaled and rounded, then followed by an
                // underscore unless it is the last one. For example, "8" gives 9.6, which becomes
                // 10. The += works on the initially null entries because concatenating with null
                // acts like an empty string.
                arrayCalculate[i] += (Mathf.RoundToInt(float.Parse(parse[j]) * 1.2f) + ((j < parse.Length - 1) ? "_" : string.Empty));
            }
        }
        for (int i = 0; i < arrayCalculate.Length; i++)
        {
            // A is never cleared, so each run of Calculate appends to whatever it already holds.
            A += (arrayCalculate[i] + ((i < arrayCalculate.Length - 1) ? "\n" : string.Empty));
        }
        Debug.Log(A);
    }
}

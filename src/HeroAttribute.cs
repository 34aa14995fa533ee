/*
 * A per-hero record that holds attack, HP and armor values in five numbered slots each. It is
 * keyed by id and filled in one call through Create.
 */
using UnityEngine;



public class HeroAttribute
{
    public int id;
    public float iatk1;
    public float iatk2;
    public float iatk3;
    public float iatk4;
    public float iatk5;
    public float ihp1;
    public float ihp2;
    public float ihp3;
    public float ihp4;
    public float ihp5;
    public float iarmor1;
    public float iarmor2;
    public float iarmor3;
    public float iarmor4;
    public float iarmor5;

    /// <summary>
    /// Copies the id and fifteen positional floats into a new object. Because all the values are
    /// float, an argument placed in the wrong slot still compiles. The order is atk 1 to 5, then hp
    /// 1 to 5, then armor 1 to 5.
    /// </summary>
    public static HeroAttribute Create(int id, float iatk1, float iatk2, float iatk3, float iatk4, float iatk5, float ihp1,
        float ihp2, float ihp3, float ihp4, float ihp5, float iarmor1, float iarmor2, float iarmor3,
        float iarmor4, float iarmor5)
    {

        return new HeroAttribute
        {
            id = id,
            iatk1 = iatk1,
            iatk2 = iatk2,
            iatk3 = iatk3,
            iatk4 = iatk4,
            iatk5 = iatk5,
            ihp1 = ihp1,
            ihp2 = ihp2,
            ihp3 = ihp3,
            ihp4 = ihp4,
            ihp5 = ihp5,
            iarmor1 = iarmor1,
            iarmor2 = iarmor2,
            iarmor3 = iarmor3,
            iarmor4 = iarmor4,
            iarmor5 = iarmor5
        };
    }
}

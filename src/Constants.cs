/*
 * Gathers global game constants: layer and tag names, layer indices, prefab and sprite references
 * loaded from Resources, tables of preformatted number strings, and fixed numeric bounds. The
 * static constructor fills the loaded references and tables when the class is first used. That
 * first use therefore pays for the asset loads and for building about 100,000 strings.
 */
using Framework.Damage;
using System;
using UnityEngine;

public static class Constants
{
    /// <summary>
    /// Index i holds i as text, so index 42 holds "42"; valid indices run from 0 to 99998, and
    /// strings are built once so callers can reuse them.
    /// </summary>
    public static readonly string[] NumberString1Digit;
    /// <summary>
    /// Index i holds i padded to two digits, so index 7 holds "07"; valid indices run from 0 to 59.
    /// </summary>
    public static readonly string[] NumberString2Digit;

    public const string NUMBER_STRING_MAX = "99999999";
    public const string NUMBER_STRING_RESOURCE_MAX = "99999";

    public static DamageType[] DamageTypes;

    public static Sprite IMAGE_HP_RED;
    public static Sprite IMAGE_HP_GREEN;

    // Max number of enemy in the game
    public const int MAX_ENEMY_NUMBER = 30;

    public static GameObject PREFAB_STATUS_KNOCKDOWN;
    public static GameObject PREFAB_STATUS_IMMUNE_KNOCKDOWN;
    public static GameObject PREFAB_EMO_SUPRISE;
    public static GameObject PREFAB_EMO_AMAZE;
    public static GameObject PREFAB_EMO_WARY;
    public static GameObject PREFAB_EMO_HAPPY;
    public static GameObject PREFAB_EMO_RAGE;
    public static GameObject PREFAB_EMO_SAD;


    public const string LAYER_NAME_PLAYER = "Unit";
    public const string LAYER_NAME_ENEMY = "Enemy";
    public const string LAYER_NAME_OBSTACLE = "Obstacle";
    public const string LAYER_NAME_LOS = "LOS";
    public const string LAYER_NAME_OBSTACLE_HITBOX = "ObstacleHitBox";
    public const string LAYER_NAME_ITEM = "Item";

    public const string TAG_TOWER = "Tower";
    public const string TAG_PEACH_TOTEM = "PeachTotem";
    public const string TAG_HERO = "Hero";
    public const string TAG_PET = "Pet";
    public const string TAG_BOSS = "Boss";
    public const string TAG_OBSTACLE = "Obstacle";
    public const string TAG_CHEST = "Chest";
    public const string TAG_COLDFEET = "ColdFeet";

    /// <summary>
    /// NameToLayer returns -1 when the project defines no layer with that name, so these values
    /// depend on the project's layer settings matching the names above.
    /// </summary>
    public static readonly int LAYER_LOS = LayerMask.NameToLayer(LAYER_NAME_LOS);
    public static readonly int LAYER_PLAYER = LayerMask.NameToLayer(LAYER_NAME_PLAYER);
    public static readonly int LAYER_ENEMY = LayerMask.NameToLayer(LAYER_NAME_ENEMY);
    public static readonly int LAYER_OBSTACLE = LayerMask.NameToLayer(LAYER_NAME_OBSTACLE);
    public static readonly int LAYER_OBSTACLE_HITBOX = LayerMask.NameToLayer(LAYER_NAME_OBSTACLE_HITBOX);
    public static readonly int LAYER_ITEM = LayerMask.NameToLayer(LAYER_NAME_ITEM);

    static Constants()
    {
        // Resources.Load returns null when no asset exists at the path, so a renamed or moved
        // prefab shows up later as a null reference rather than failing here.
        PREFAB_STATUS_KNOCKDOWN = Resources.Load<GameObject>("Status/Status_KnockDown");
        PREFAB_STATUS_IMMUNE_KNOCKDOWN = Resources.Load<GameObject>("Status/Status_Immune@KnockDown");

        PREFAB_EMO_SUPRISE = Resources.Load<GameObject>("Emo/Emo_Suprise");
        PREFAB_EMO_AMAZE = Resources.Load<GameObject>("Emo/Emo_Amaze");
        PREFAB_EMO_WARY = Resources.Load<GameObject>("Emo/Emo_Wary");
        PREFAB_EMO_HAPPY = Resources.Load<GameObject>("Emo/Emo_Happy");
        PREFAB_EMO_RAGE = Resources.Load<GameObject>("Emo/Emo_Rage");
        PREFAB_EMO_SAD = Resources.Load<GameObject>("Emo/Emo_Sad");

        NumberString1Digit = new string[99999];
        for (int i = 0; i < NumberString1Digit.Length; i++)
        {
            NumberString1Digit[i] = string.Format("{0}", i);
        }

        NumberString2Digit = new string[60];
        for (int i = 0; i < NumberString2Digit.Length; i++)
        {
            NumberString2Digit[i] = string.Format("{0:00}", i);
        }

        // Cached once because Enum.GetValues allocates a new array on every call.
        DamageTypes = Enum.GetValues(typeof(DamageType)) as DamageType[];

        IMAGE_HP_RED = Resources.Load<Sprite>("UI/clipred");
        IMAGE_HP_GREEN = Resources.Load<Sprite>("UI/clipgreen");
    }

    /// <summary>
    /// X spans -5.5 to 5.5 (width 11) and Y spans -2.8 to 1.4 (height 4.2), so the vertical range
    /// is not centred on zero.
    /// </summary>
    public const float X_HIGH = 5.5f;
    public const float X_LOW = -5.5f;
    public const float Y_HIGH = 1.4f;
    public const float Y_LOW = -2.8f;
}

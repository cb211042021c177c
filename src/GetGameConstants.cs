/*
 * Holds the game's tuning values as statics, read directly by other classes without an instance.
 * Per-level tables are indexed by level, and levelsExperienceSum adds up the experience table to
 * give the total needed before a given level.
 */
using System;
using UnityEngine;

[Serializable]
public class GetGameConstants : MonoBehaviour
{
    public static string version = "0.7.4";

    /// <summary>
    /// Static initializers run in textual order, so version must stay above this line or the label
    /// would be built from a null version.
    /// </summary>
    public static string category = "Snakematch simple with levels v." + version;

    public static float baseSpeed = 0.5f;

    public static int baseScore = 10;

    public static int scoreForAddCube = 5;

    public static float multiplierForOverFix = 0.1f;

    public static int multiplierForAdditionalColorExplosion = 1;

    /// <summary>
    /// levelsExperience has exactly maxLevel entries, so the sum for level maxLevel reads every
    /// entry. GameOver shows Victory once levelNumber exceeds this value.
    /// </summary>
    public static int maxLevel = 20;

    public static int TimeBetweenBlackCubeSpawn = 1;

    public static int plainScoreAdd = 250;

    public static float ColorConst = 0.8f;

    public static float ColorConstMin = 0.2f;

    public static float timeFlashing = 2f;

    public static int fixNumberToBurn = 3;

    public static int scoreMultiplierTurbo = 2;

    public static float[] colorScoreMultiplier = new float[] {
        1,
        1.5f,
        2,
        2.5f,
        3,
        4
    };

    /// <summary>
    /// Experience needed per level, 20 entries, one for each level up to maxLevel;
    /// levelsExperienceSum adds the first level entries.
    /// </summary>
    public static float[] levelsExperience = new float[] {
        50,
        200,
        400,
        800,
        880,
        1248,
        1378,
        1894.66662597656f,
        2090.66674804688f,
        2286.66674804688f,
        3080,
        3400,
        4136,
        4944,
        5876,
        6944,
        8160,
        9600,
        11220,
        13104
    };

    /// <summary>
    /// levelsColors, levelsSpawnSpeedModifier and levelsFieldSize each have 30 entries, so they
    /// reach past maxLevel.
    /// </summary>
    public static int[] levelsColors = new int[] {
        1,
        2,
        2,
        3,
        3,
        4,
        4,
        5,
        5,
        5,
        6,
        6,
        6,
        6,
        6,
        6,
        6,
        6,
        6,
        6,
        6,
        6,
        6,
        6,
        6,
        6,
        6,
        6,
        6,
        6
    };

    public static float[] levelsSpawnSpeedModifier = new float[] {
        1,
        1,
        1,
        1,
        1,
        1,
        1,
        1,
        1,
        1,
        1,
        1,
        1.10000002384186f,
        1.20000004768372f,
        1.29999995231628f,
        1.39999997615814f,
        1.5f,
        1.60000002384186f,
        1.70000004768372f,
        1.79999995231628f,
        1.89999997615814f,
        2,
        2.09999990463257f,
        2.20000004768372f,
        2.29999995231628f,
        2.39999997615814f,
        2.5f,
        2.60000014305115f,
        2.70000004768372f,
        2.79999995231628f
    };

    public static int[] levelsFieldSize = new int[] {
        6,
        6,
        7,
        7,
        8,
        8,
        9,
        9,
        10,
        11,
        11,
        12,
        12,
        12,
        12,
        12,
        12,
        12,
        12,
        12,
        12,
        12,
        12,
        12,
        12,
        12,
        12,
        12,
        12,
        12
    };

    public static Color ColorSnakeEyes = new Color(1f, 0.694099962711334f, 0.0274000000953674f);

    /// <summary>
    /// Indexed by color number, e.g. by the color index GameOver takes from
    /// countLongestExplosion[0].
    /// </summary>
    public static Color[] ColorList = {
        new Color(1f, 0.2431f, 0.0235f),
        new Color(1f, 0.8196f, 0),
        new Color(0.3067f, 0.6953f, 0),
        new Color(0.0078f, 0.6392f, 0.9098f),
        new Color(0.0313f, 0.2392f, 1f),
        new Color(0.7333f, 0, 1f)
    };

    public static Color[] ColorListSnake = {
        new Color(1f, 0.2431f, 0.0235f),
        new Color(1f, 0.8196f, 0),
        new Color(0.3067f, 0.6953f, 0),
        new Color(0.0078f, 0.6392f, 0.9098f),
        new Color(0.0313f, 0.2392f, 1f),
        new Color(0.7333f, 0, 1f)
    };

    /// <summary>
    /// Experience gathered before the given level, e.g. level 3 gives 50 + 200 + 400 = 650. Level 0
    /// and any level outside 0..maxLevel give 0. The level is converted to a number, so it must be
    /// numeric.
    /// </summary>
    public static float levelsExperienceSum(object level)
    {
        float result;
        if (Convert.ToSingle(level) >= 0 && Convert.ToSingle(level) <= maxLevel)
        {
            float value = 0;
            // The bound is a float comparison, so a fractional level such as 2.5 sums indexes 0
            // and 1, giving 250.
            for (int i = 0; i <= Convert.ToSingle(level) - 1; i++)
            {
                value += levelsExperience[i];
            }

            result = value;
        }
        else
        {
            result = 0;
        }

        return result;
    }
}

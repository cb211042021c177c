///Camera events.
using System;
using System.Collections;
using Array = UnityScript.Lang.Array;
using UnityEngine;

[Serializable]
public class CameraEvents : MonoBehaviour
{
    [NonSerialized]
    public static float shakeMagnitude = 0.25f;
    [NonSerialized]
    public static int waveMagnitude = 2;
    [NonSerialized]
    public static int waveSpeed = 10;
    [NonSerialized]
    public static int doWave = 0;
    [NonSerialized]
    public static int doShake = 0;
    [NonSerialized]
    public static object savedPos = null;
    [NonSerialized]
    public static object timeCurr = null;
    /// <summary>
    /// Assigned to this instance in Start; make3Dinterface reads the camera transform through it.
    /// </summary>
    [NonSerialized]
    public static object thisCamera = null;
    public Transform testObjectFixedPrefab = null;
    public Transform foregroundProgressbarPrefab = null;
    /// <summary>
    /// One texture per indicator cube, indexed like the first six entries of
    /// GetGameConstants.ColorList.
    /// </summary>
    public Texture[] colorTexture = new Texture[6];
    /// <summary>
    /// Euler angles given to every indicator cube on each refresh, replacing the rotation applied
    /// in Start.
    /// </summary>
    public Vector3 rotateCubes = default(Vector3);
    [NonSerialized]
    public static Transform theField = null;
    /// <summary>
    /// Holds a UnityScript Array of the six cube Transforms created in Start.
    /// </summary>
    [NonSerialized]
    public object testObjectFixed = null;
    [NonSerialized]
    public object progressBar = null;
    [NonSerialized]
    public object progressBarBack = null;
    public static void shake()
    {
        Debug.Log("SHAKEIT!");
    }

    public void wave()
    {
    }

    /// <summary>
    /// Coroutine that eases the camera for up to ten steps, 0.1 seconds apart, and stops as soon as
    /// the SmoothFollow component is enabled.
    /// </summary>
    public IEnumerator follow()
    {
        for (int i = 0; i < 10; i++)
        {
            if (!((Behaviour)GetComponent("SmoothFollow")).enabled)
            {
                Vector3 position = transform.position;
                // Each axis moves 1% of the way to its target; the x target is -(y/36) times the
                // movement x, e.g. y 36 and movement x 1 give -1.
                position.x = position.x + ((-(position.y / 36)) * SnakeHead.getMovementVector().x - position.x) * 0.01f;
                transform.position = position;

                position = transform.position;
                position.z = position.z + ((-(position.y / 36)) * SnakeHead.getMovementVector().z - position.z) * 0.01f;
                transform.position = position;

                position = transform.position;
                // Target height is 4 plus the larger field size, e.g. sizes 10 and 8 give 14.
                position.y = position.y + ((4 + Mathf.Max(FieldScript.xSize, FieldScript.zSize)) - position.y) * 0.01f;
                transform.position = position;

                int minHeight = 2 + Mathf.Max(FieldScript.xSize, FieldScript.zSize);
                // Below the floor of 2 plus the larger field size, the camera snaps to that height
                // above the origin, dropping its x and z offset too.
                if (transform.position.y < minHeight)
                {
                    transform.position = new Vector3(0, minHeight, 0);
                }

                Quaternion rotation = transform.rotation;
                // Keeps the camera looking straight down.
                rotation.eulerAngles = new Vector3(90, 0, 0);
                transform.rotation = rotation;
            }
            else
            {
                break;
            }
            // Redraws the overlay after each step so it tracks the moved camera.
            make3Dinterface();
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void Start()
    {
        savedPos = transform.position;
        timeCurr = Time.time;
        thisCamera = this;
        // Six slots, matching the six textures and colors read below.
        testObjectFixed = new Array(6);
        Array cubes = (Array)testObjectFixed;
        for (int index = 0; index < 6; index++)
        {
            cubes[index] = Instantiate(testObjectFixedPrefab);
            Transform cube = (Transform)cubes[index];
            cube.Rotate(90, 0, 0);
            cube.localScale = new Vector3(0.05f, 0.05f, 0.05f);
            Color cubeColor = GetGameConstants.ColorList[index];
            cube.GetComponent<MeshRenderer>().material.color = cubeColor;
            cube.GetComponent<Renderer>().material.SetTexture("_MainTex", colorTexture[index]);
        }

        Transform bar = (Transform)Instantiate(foregroundProgressbarPrefab);
        progressBar = bar;
        bar.Rotate(90, 0, 0);
        bar.localScale = new Vector3(0.05f, 0.05f, 0.05f);
        bar.GetComponent<MeshRenderer>().material.color = Color.white;

        // The bar's background comes from the same prefab, tinted dark grey.
        Transform barBack = (Transform)Instantiate(foregroundProgressbarPrefab);
        progressBarBack = barBack;
        barBack.Rotate(90, 0, 0);
        barBack.GetComponent<MeshRenderer>().material.color = new Color(0.1f, 0.1f, 0.1f);
        barBack.localScale = new Vector3(0.05f, 0.05f, 0.05f);
    }

    public void make3Dinterface()
    {
        Array cubes = (Array)testObjectFixed;
        Transform cameraTransform = ((Component)thisCamera).transform;
        // numColors must not exceed the six cubes created in Start.
        for (int index = 0; index < LadderAndStatistics.numColors; index++)
        {
            float chance = LadderAndStatistics.colorChances[index];
            float maxChance = LadderAndStatistics.maxColorChance;
            float brightness;
            // Brightness is 0.4 scaled by this color's chance relative to the highest, e.g. 0.2 of
            // 0.8 gives 0.1; a zero maximum gives 0.4, and results above 0.4 are clamped.
            if (maxChance == 0)
            {
                brightness = 0.4f;
            }
            else
            {
                brightness = 0.4f * chance / maxChance;
            }
            if (brightness > 0.4f)
            {
                brightness = 0.4f;
            }
            Transform cube = (Transform)cubes[index];
            cube.position = cameraTransform.position;
            cube.GetComponent<MeshRenderer>().material.color = new Color(brightness, brightness, brightness);
            // Offset in camera space: x at half the aspect ratio, y stepping down 0.11 per color
            // from 0.44, one unit in front.
            cube.Translate(0.5f * Screen.width / Screen.height, 0.44f - 0.11f * index, 1, cameraTransform);
            cube.eulerAngles = rotateCubes;
        }

        // The full bar width grows with screen width.
        float barWidth = 0.05f * Screen.width / 32;
        float fillRatio;
        if (LadderAndStatistics.levelNumber <= GetGameConstants.maxLevel)
        {
            // Progress within the current level: score minus the experience of earlier levels over
            // this level's requirement, e.g. sum 100, requirement 50, score 125 gives 0.5; past
            // maxLevel the bar is full.
            fillRatio = (LadderAndStatistics.score - GetGameConstants.levelsExperienceSum(LadderAndStatistics.levelNumber - 1)) / GetGameConstants.levelsExperience[LadderAndStatistics.levelNumber - 1];
            if (fillRatio > 1)
            {
                fillRatio = 1;
            }
        }
        else
        {
            fillRatio = 1;
        }

        Transform bar = (Transform)progressBar;
        bar.position = cameraTransform.position;
        bar.GetComponent<MeshRenderer>().material.color = GetGameConstants.ColorList[LadderAndStatistics.numColors - 1] * 0.5f;
        // Foreground and background split the full width centred at 0.08: the foreground shifts
        // left by half the unfilled width, the background right by half the filled width, so at
        // 0.5 they sit a quarter width either side.
        bar.Translate(0.08f - barWidth * (1 - fillRatio) / 2, 0.52f, 1, cameraTransform);
        bar.rotation = cameraTransform.rotation;
        Vector3 barScale = bar.localScale;
        barScale.x = barWidth * fillRatio;
        bar.localScale = barScale;

        Transform barBack = (Transform)progressBarBack;
        barBack.position = cameraTransform.position;
        barBack.Translate(0.08f + barWidth * fillRatio / 2, 0.52f, 1, cameraTransform);
        barBack.rotation = cameraTransform.rotation;
        Vector3 barBackScale = barBack.localScale;
        barBackScale.x = barWidth * (1 - fillRatio);
        barBack.localScale = barBackScale;
    }

    public void LateUpdate()
    {
        // Each frame starts another follow coroutine while the game is running under standard
        // control.
        make3Dinterface();
        if ((FieldScript.gameOverFlag != 1) && GameObject.Find("ThePlayer").GetComponent<SnakeHead>().standardControl)
        {
            StartCoroutine_Auto(follow());
        }
    }
}

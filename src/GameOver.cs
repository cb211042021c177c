/*
 * Builds the end-of-game screen. run adds the level's collisions to the totals, asks the page to
 * load its stats API, pauses the field and shows a title with a drop shadow. It then spawns one
 * TextEventPrefab row for each bonus or penalty, followed by the overall score. The same total is
 * both displayed and submitted to the page, so the row texts and the formula must stay in step.
 * OnGUI draws a link button every frame, and Update hands this object to FieldScript.restartGame
 * when Space is pressed.
 */
using System;
using UnityEngine;

[Serializable]
public class GameOver : MonoBehaviour
{
    public object shadowObject;

    public GUISkin skinGui;

    public Transform TextEventPrefab;

    public Transform backTexture;

    public object backTextureObject;

    public Vector2 scrlPos;

    public object @event;

    public GameOver()
    {
        scrlPos = new Vector2(0, 0);
    }

    public virtual void Start()
    {
    }

    public virtual void OnGUI()
    {
        GUI.skin = skinGui;
        if (GUI.Button(new Rect((UnityEngine.Screen.width - 300) / 2 + 99 + 10, Screen.height * 0.71f - 1 + 5, 230, 40), "puzzlegame.example"))
        {
            // Clicking the button opens the site in a new browser window through the page's
            // JavaScript, so it does nothing outside a web player.
            Application.ExternalCall("window.open", "http://puzzlegame.example");
        }
    }

    public virtual void run()
    {
        // setting Statistics collected on a level
        LadderAndStatistics.countCollisions += LadderAndStatistics.countCollisionsThisLevel;
        // /////////////kongregate call
        KongregateJSTest.runIt();
        Debug.Log("Game Over Prefab");
        backTextureObject = UnityEngine.Object.Instantiate(backTexture);
        // HelpText reads gameOverFlag 1 together with gamePaused to show the play-again prompt.
        FieldScript.gameOverFlag = 1;
        FieldScript.gamePaused = true;
        // transform.position returns a copy, so each axis is read, edited and written back; 0.5
        // and 0.75 are the viewport fractions where the GUIText is drawn.
        Vector3 position = transform.position;
        position.y = 0.75f;
        transform.position = position;
        position = transform.position;
        position.x = 0.5f;
        transform.position = position;
        guiText.material.color = Color.white;
        // The font grows one point per level, e.g. level 5 gives 65.
        guiText.fontSize = 60 + LadderAndStatistics.levelNumber;
        // Levels past maxLevel count as beaten, so the title becomes Victory! in the highlight
        // color.
        if (LadderAndStatistics.levelNumber <= GetGameConstants.maxLevel)
        {
            guiText.text = "Game Over";
        }
        else
        {
            guiText.material.color = GetGameConstants.ColorSnakeEyes;
            guiText.text = "Victory!";
        }
        // The shadow is a full clone of this object, text included, tinted black and moved one
        // pixel right and two pixels down in viewport units, e.g. 1/800 of the width on an
        // 800-pixel screen.
        shadowObject = UnityEngine.Object.Instantiate(gameObject);
        GameObject shadow = (GameObject)shadowObject;
        shadow.guiText.material.color = Color.black;
        Vector3 shadowPosition = shadow.transform.position;
        shadowPosition.x += 1f / UnityEngine.Screen.width;
        shadow.transform.position = shadowPosition;
        shadowPosition = shadow.transform.position;
        shadowPosition.y -= 2f / UnityEngine.Screen.height;
        shadow.transform.position = shadowPosition;
        // show statistics
        float sum = 0;
        // sum is the number of cubes collected across all colors and is the divisor for the
        // average cube score.
        for (var i = 0; i < LadderAndStatistics.numColors; i++)
        {
            sum += LadderAndStatistics.colorGot[i];
        }

        // countEvents is the row index sent with each text event, so rows stack in the order they
        // are spawned.
        float countEvents = 0;
        // countLongestExplosion holds a color index at [0], which selects the row's color from
        // ColorList, and the explosion size at [1].
        if (LadderAndStatistics.countLongestExplosion[1] > 0)
        {
            @event = UnityEngine.Object.Instantiate(TextEventPrefab);
            ((Transform)@event).SendMessage("SetTextEvent", new object[] { "Largest single explosion: +" + LadderAndStatistics.countLongestExplosion[1] + " x 1000", GetGameConstants.ColorList[LadderAndStatistics.countLongestExplosion[0]], countEvents });
            countEvents++;
        }
        // Checking sum first keeps the average from dividing by zero when no cube was collected.
        if (sum > 0)
        {
            String textAdd = String.Empty;
            if (LadderAndStatistics.neverTurnedOnTurbo)
            {
                @event = UnityEngine.Object.Instantiate(TextEventPrefab);
                ((Transform)@event).SendMessage("SetTextEvent", new object[] { "Never turned on turbo mode!", Color.white, countEvents });
                countEvents++;
                // Never using turbo doubles the average bonus, e.g. a score of 600 over 20 cubes
                // shows +30.0 x 400 instead of x 200.
                textAdd = "+" + (LadderAndStatistics.score / sum).ToString("f1") + " x 400";
            }
            else
            {
                textAdd = "+" + (LadderAndStatistics.score / sum).ToString("f1") + " x 200";
            }
            @event = UnityEngine.Object.Instantiate(TextEventPrefab);
            ((Transform)@event).SendMessage("SetTextEvent", new object[] { "Average cube score: " + textAdd, Color.white, countEvents });
            countEvents++;
        }
        if (LadderAndStatistics.countCollisions > 0)
        {
            @event = UnityEngine.Object.Instantiate(TextEventPrefab);
            ((Transform)@event).SendMessage("SetTextEvent", new object[] { "Collisions: -" + LadderAndStatistics.countCollisions + " x 100", Color.white, countEvents });
            countEvents++;
        }
        // showing total
        // Must match the texts above, e.g. 1200 + 3*1000 - 2*100 + 30*400 = 16000. Many collisions
        // can make it negative.
        float result = LadderAndStatistics.score + LadderAndStatistics.countLongestExplosion[1] * 1000 - LadderAndStatistics.countCollisions * 100;
        // This repeats the branch above on the same inputs, so the amount added equals the amount
        // shown.
        if (sum > 0)
        {
            if (LadderAndStatistics.neverTurnedOnTurbo)
            {
                result += (LadderAndStatistics.score / sum) * 400;
            }
            else
            {
                result += (LadderAndStatistics.score / sum) * 200;
            }
        }
        @event = UnityEngine.Object.Instantiate(TextEventPrefab);
        ((Transform)@event).SendMessage("SetTextEvent", new object[] { "Overall score: " + result.ToString("f0"), GetGameConstants.ColorSnakeEyes, countEvents });
        countEvents++;
        // The rounded total is sent to the page's stats API under the name Score.
        Application.ExternalEval("kongregate.stats.submit('Score'," + result.ToString("f0") + ");");
        // just some extra text
        @event = UnityEngine.Object.Instantiate(TextEventPrefab);
        ((Transform)@event).SendMessage("SetTextEvent", new object[] { "Try more at puzzlegame.example", GetGameConstants.ColorSnakeEyes, 6f });
    }

    public virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Space triggers a restart whenever this component is updating, passing this object
            // along.
            FieldScript.restartGame(gameObject);
        }
    }
}

using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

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
        // Centred to the right of the middle; the browser opens the site through a page script
        // call.
        if (GUI.Button(new Rect((UnityEngine.Screen.width - 300) / 2 + 99 + 10, Screen.height * 0.71f - 1 + 5, 230, 40), "puzzlegame.example"))
        {
            Application.ExternalCall("window.open", "http://puzzlegame.example");
        }
    }

    /// <summary>
    /// Builds the end screen once, in this order. This level's collisions are added to the running
    /// total before it is shown and subtracted.
    /// </summary>
    public virtual void run()
    {
        // setting Statistics collected on a level
        LadderAndStatistics.countCollisions += LadderAndStatistics.countCollisionsThisLevel;
        // /////////////kongregate call
        KongregateJSTest.runIt();
        Debug.Log("Game Over Prefab");
        backTextureObject = UnityEngine.Object.Instantiate(backTexture);
        // HelpText reads these two flags to show "Press space to play again".
        FieldScript.gameOverFlag = 1;
        FieldScript.gamePaused = true;
        Vector3 position = transform.position;
        position.y = 0.75f;
        transform.position = position;
        position = transform.position;
        position.x = 0.5f;
        transform.position = position;
        guiText.material.color = Color.white;
        // The font grows one point per level, e.g. level 5 gives 65.
        guiText.fontSize = 60 + LadderAndStatistics.levelNumber;
        // Only a level number past maxLevel (20), meaning every level was cleared, shows Victory.
        if (LadderAndStatistics.levelNumber <= GetGameConstants.maxLevel)
        {
            guiText.text = "Game Over";
        }
        else
        {
            guiText.material.color = GetGameConstants.ColorSnakeEyes;
            guiText.text = "Victory!";
        }
        // The shadow is cloned after the text and colour are set, so it copies them and only needs
        // recolouring and shifting.
        shadowObject = UnityEngine.Object.Instantiate(gameObject);
        Color color = Color.black;
        var shadowGuiText = UnityRuntimeServices.GetProperty(shadowObject, "guiText");
        var shadowMaterial = UnityRuntimeServices.GetProperty(shadowGuiText, "material");
        RuntimeServices.SetProperty(shadowMaterial, "color", color);
        UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(shadowGuiText, "material", shadowMaterial), new UnityRuntimeServices.MemberValueTypeChange(shadowObject, "guiText", shadowGuiText) });
        // Shifts the shadow one pixel right in viewport units, e.g. 1/800 on an 800-pixel screen.
        var shadowX = RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(shadowObject, "transform"), "position"), "x"), 1f / UnityEngine.Screen.width);
        var shadowTransform = UnityRuntimeServices.GetProperty(shadowObject, "transform");
        var shadowPosition = UnityRuntimeServices.GetProperty(shadowTransform, "position");
        RuntimeServices.SetProperty(shadowPosition, "x", shadowX);
        // Position is a Vector3 struct, so the changed copy must be written back to the transform
        // or the offset is lost.
        UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(shadowTransform, "position", shadowPosition), new UnityRuntimeServices.MemberValueTypeChange(shadowObject, "transform", shadowTransform) });
        // Shifts the shadow two pixels down.
        var shadowY = RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(shadowObject, "transform"), "position"), "y"), 2f / UnityEngine.Screen.height);
        var shadowTransformY = UnityRuntimeServices.GetProperty(shadowObject, "transform");
        var shadowPositionY = UnityRuntimeServices.GetProperty(shadowTransformY, "position");
        RuntimeServices.SetProperty(shadowPositionY, "y", shadowY);
        UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] { new UnityRuntimeServices.MemberValueTypeChange(shadowTransformY, "position", shadowPositionY), new UnityRuntimeServices.MemberValueTypeChange(shadowObject, "transform", shadowTransformY) });
        // show statistics
        float sum = 0;
        // Total cubes collected over all active colours. A zero skips the average bonus and so
        // never divides by zero.
        for (var i = 0; i < LadderAndStatistics.numColors; i++)
        {
            sum += LadderAndStatistics.colorGot[i];
        }

        // Running index handed to each text event, one per shown line.
        float countEvents = 0;
        // Slot 0 holds a colour index into ColorList (0 to 5), slot 1 the explosion size.
        if (LadderAndStatistics.countLongestExplosion[1] > 0)
        {
            @event = UnityEngine.Object.Instantiate(TextEventPrefab);
            UnityRuntimeServices.Invoke(@event, "SendMessage", new object[] { "SetTextEvent", new object[] { String.Concat("Largest single explosion: +", LadderAndStatistics.countLongestExplosion[1], " x 1000"), GetGameConstants.ColorList[LadderAndStatistics.countLongestExplosion[0]], countEvents } }, typeof(MonoBehaviour));
            countEvents++;
        }
        ;
        if (sum > 0)
        {
            String textAdd = String.Empty;
            if (LadderAndStatistics.neverTurnedOnTurbo)
            {
                @event = UnityEngine.Object.Instantiate(TextEventPrefab);
                UnityRuntimeServices.Invoke(@event, "SendMessage", new object[] { "SetTextEvent", new object[] { "Never turned on turbo mode!", Color.white, countEvents } }, typeof(MonoBehaviour));
                countEvents++;
                // Average per cube, e.g. score 1200 over 40 cubes gives "+30.0 x 400". The factor
                // is 400 without turbo, else 200.
                textAdd = String.Concat("+", (1.0f * LadderAndStatistics.score / (1.0f * sum)).ToString("f1"), " x 400");
            }
            else
            {
                textAdd = String.Concat("+", (1.0f * LadderAndStatistics.score / (1.0f * sum)).ToString("f1"), " x 200");
            }
            @event = UnityEngine.Object.Instantiate(TextEventPrefab);
            UnityRuntimeServices.Invoke(@event, "SendMessage", new object[] { "SetTextEvent", new object[] { String.Concat("Average cube score: ", textAdd), Color.white, countEvents } }, typeof(MonoBehaviour));
            countEvents++;
        }
        ;
        if (LadderAndStatistics.countCollisions > 0)
        {
            @event = UnityEngine.Object.Instantiate(TextEventPrefab);
            UnityRuntimeServices.Invoke(@event, "SendMessage", new object[] { "SetTextEvent", new object[] { String.Concat("Collisions: -", LadderAndStatistics.countCollisions, " x 100"), Color.white, countEvents } }, typeof(MonoBehaviour));
            countEvents++;
        }
        ;
        // showing total
        var result = 0.0f;
        // Must match the texts above, e.g. 1200 + 3*1000 - 2*100 + 30*400 = 16000. Many collisions
        // can make it negative.
        result = LadderAndStatistics.score + LadderAndStatistics.countLongestExplosion[1] * 1000 - LadderAndStatistics.countCollisions * 100;
        if (sum > 0)
        {
            if (LadderAndStatistics.neverTurnedOnTurbo)
            {
                result += (1.0f * LadderAndStatistics.score / (1.0f * sum)) * 400;
            }
            else
            {
                result += (1.0f * LadderAndStatistics.score / (1.0f * sum)) * 200;
            }
        }
        ;
        @event = UnityEngine.Object.Instantiate(TextEventPrefab);
        UnityRuntimeServices.Invoke(@event, "SendMessage", new object[] { "SetTextEvent", new object[] { String.Concat("Overall score: ", result.ToString("f0"), String.Empty), GetGameConstants.ColorSnakeEyes, countEvents } }, typeof(MonoBehaviour));
        countEvents++;
        // Sent as a whole number so the script call holds no decimal separator.
        Application.ExternalEval("kongregate.stats.submit('Score'," + result.ToString("f0") + ");");
        // just some extra text
        @event = UnityEngine.Object.Instantiate(TextEventPrefab);
        // Fixed index 6 rather than countEvents.
        UnityRuntimeServices.Invoke(@event, "SendMessage", new object[] { "SetTextEvent", new object[] { "Try more at puzzlegame.example", GetGameConstants.ColorSnakeEyes, 6f } }, typeof(MonoBehaviour));
    }

    public virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Space restarts from this screen.
            FieldScript.restartGame(gameObject);
        }
    }

    public virtual void Main()
    {
    }
}

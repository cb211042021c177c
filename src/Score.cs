/*
 * Draws the in-game HUD on every GUI pass: the level counter, experience progress within the
 * current level, one score and chance line per snake color, the help frame and a volume slider
 * tied to AudioListener.volume. Other code calls drawScore, drawLevelUp and the makeTextEvent
 * methods, which spawn prefabs that show floating text. drawLevelUp also moves scoreSum so that
 * the progress readout counts from the start of the new level. Most labels are drawn twice, a
 * black copy one pixel off and then the colored copy on top, to give a drop shadow.
 */
using System;
using UnityEngine;

[Serializable]
public class Score : MonoBehaviour
{
    public GUISkin skinGui;
    public Material fontSkin;
    public Texture helpFrame;
    public bool showHelp = true;
    public Texture soundIcon; 
    
    public Transform ScoreTextPrefab;
    public Transform TextEventPrefab;
    public Transform LevelUpPrefab;

    public float hSliderValue;

    public int scoreSum;
    
    /// <summary>
    /// Passes the argument on to SetTextEvent unchanged, so the caller must build the whole
    /// argument the receiver expects.
    /// </summary>
    public virtual void makeTextEventFull(object textToGo)
    {
        var textEvent = (Transform) Instantiate(TextEventPrefab);
        textEvent.SendMessage("SetTextEvent", textToGo);
    }
    
    
    /// <summary>
    /// Wraps the text in a three-element array with white and 0, so the receiving SetTextEvent must
    /// accept that array shape.
    /// </summary>
    public virtual void makeTextEvent(object textToGo)
    {
        var textEvent = (Transform) Instantiate(TextEventPrefab);
        textEvent.SendMessage("SetTextEvent", new object[]{
            textToGo,
            Color.white,
            0
        });
    }
    
    
    public virtual void Update()
    {
        if (Input.GetKeyUp(KeyCode.F1))
        {
            print("F1 key was released");
            // Every F1 release pauses the game, whether help is being shown or hidden. OnGUI
            // clears showHelp once the game is no longer paused.
            LadderAndStatistics.doEvent("Help", "show");
            FieldScript.gamePaused = true;
            if (showHelp)
                showHelp = false;
            else
                showHelp = true;
        }
    }
    
    
    public virtual void drawLevelUp()
    {
        var levelUpScr = (Transform) Instantiate(LevelUpPrefab);
        ((LevelUpFloatingText) levelUpScr.GetComponent("LevelUpFloatingText")).run();
        // Sets the baseline to the total experience of all finished levels. For example, at
        // levelNumber 3 it uses levelsExperienceSum(2), so OnGUI then shows score minus that sum.
        scoreSum = (int) GetGameConstants.levelsExperienceSum(LadderAndStatistics.levelNumber-1);
    }
    
    
    public virtual void drawScore(object scoreColor)
    {
        
        var scoreText = (Transform) Instantiate(ScoreTextPrefab);
        // ScoreFloatingText.textSet reads this as a list of a color (or a color index) and a value
        // to display.
        scoreText.SendMessage("textSet", scoreColor);  
    }
    
    
    public virtual void OnGUI()
    {
        GUI.skin = skinGui;
        GUI.skin.font.material = fontSkin;
        GUI.skin.label.alignment = TextAnchor.UpperLeft;
        skinGui.label.normal.textColor = Color.white;
        // Past maxLevel the counter is clamped and shows maxLevel/maxLevel.
        if ((LadderAndStatistics.levelNumber <= GetGameConstants.maxLevel))
            GUI.Label(new Rect(5, 5, (Screen.width / 3), 150), ((("Level " + LadderAndStatistics.levelNumber) + "/") + GetGameConstants.maxLevel));
        else
            GUI.Label(new Rect(5, 5, (Screen.width / 3), 150), ((("Level " + GetGameConstants.maxLevel) + "/") + GetGameConstants.maxLevel));
                
        GUI.skin.label.alignment = TextAnchor.UpperRight;
        skinGui.label.normal.textColor = Color.black;
        
        // The experience line is skipped beyond maxLevel, because levelsExperience is indexed by
        // levelNumber-1.
        if (LadderAndStatistics.levelNumber <= GetGameConstants.maxLevel)
        {           
            GUI.Label(new Rect(((Screen.width - 230) + 1), 6, 200, 150), (LadderAndStatistics.score - scoreSum).ToString("f0") + "/" + GetGameConstants.levelsExperience[LadderAndStatistics.levelNumber-1].ToString("f0"));
            skinGui.label.normal.textColor = Color.white;
            GUI.Label(new Rect((Screen.width - 230), 5, 200, 150), (LadderAndStatistics.score - scoreSum).ToString("f0") + "/" + GetGameConstants.levelsExperience[LadderAndStatistics.levelNumber-1].ToString("f0"));
        }
        
        var j = 0;
        while ((j < LadderAndStatistics.numColors))
        {
            skinGui.label.normal.textColor = Color.black;
            // Shows the color's score and its chance as a percentage. For example, a chance of
            // 0.25 appears as "[25%]".
            var colorLine = LadderAndStatistics.colorScore[j].ToString("f0") + " [" + (LadderAndStatistics.colorChances[j] * 100).ToString("f0") + "%]";
            // Rows start at 11% of the screen height and are spaced 9.8% apart. For j=2 on a
            // 1000-pixel-high screen the shadow sits at 98*2+110+1 = 307.
            GUI.Label(new Rect(((Screen.width - 155) + 1), (((Screen.height * 0.098f) * j) + (Screen.height * 0.11f)) + 1, 150, 500), colorLine);
            skinGui.label.normal.textColor = GetGameConstants.ColorListSnake[j];
            GUI.skin.label.alignment = TextAnchor.UpperRight;
            GUI.Label(new Rect((Screen.width - 155), (((Screen.height * 0.098f) * j) + (Screen.height * 0.11f)), 150, 500), colorLine);
            ++j;
        }
        
        if (showHelp)
            GUI.DrawTexture(new Rect(((Screen.width / 2) - 270), 50, 540, 475), helpFrame);
            
        if ((!FieldScript.gamePaused))
            showHelp = false;
        
        GUI.DrawTexture(new Rect(8, (Screen.height - 26), 14, 14), soundIcon);
        var sliderValue = GUI.HorizontalSlider(new Rect(20, (Screen.height - 25), 100, 50), hSliderValue, 0, 1);
        // Volume changes made elsewhere to AudioListener.volume are also pulled back to the slider
        // value here.
        if (hSliderValue != sliderValue || AudioListener.volume != hSliderValue)
        {
            hSliderValue = sliderValue;
            AudioListener.volume = hSliderValue;
        }
    }

}

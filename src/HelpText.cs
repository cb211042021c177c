/*
 * Shows a hint that fades in and out in a loop. Each frame it sets the text's alpha from Time.time
 * and picks a message from the pause and game-over flags or the player's control mode.
 */
using System;
using UnityEngine;

[Serializable]
public class HelpText : MonoBehaviour
{
    public Transform ThePlayer;

    public object shadowObject;

    public static int theTime = 3;

    public string[] TutorialTips;

    public string[] TutorialTipsTurbo;

    public string[] GeneralTips;

    public HelpText()
    {
        TutorialTips = new string[] { "Use arrows to move", "In turbo you can choose to move left or right", "You choose direction of snake on pause" };
        TutorialTipsTurbo = new string[] { "In turbo you can choose to move left or right", "You choose direction of snake on pause" };
        GeneralTips = new string[] { "The more you use color - the more chances it will spawn", "You can prevent explosion if come from the side", "You choose direction of snake on pause" };
    }

    public virtual void showTipRotation()
    {
        guiText.fontSize = 30;
        float newAlpha;
        // The cycle lasts 2*theTime seconds: alpha rises from 0 to 1 during the first half and
        // falls during the second. For example, at 4.5 s, 4.5 % 6 = 4.5 falls in the second half,
        // giving 1 - 1.5/3 = 0.5.
        if (!(Time.time % (theTime * 2) >= theTime))
        {
            newAlpha = Time.time % theTime / theTime;
            var color = guiText.material.color;
            color.a = newAlpha;
            guiText.material.color = color;
        }
        else
        {
            newAlpha = 1 - Time.time % theTime / theTime;
            var color = guiText.material.color;
            color.a = newAlpha;
            guiText.material.color = color;
        }

        if (FieldScript.gamePaused)
        {
            if (FieldScript.gameOverFlag == 1)
            {
                guiText.text = "Press space to play again";
            }
            else
            {
                guiText.text = "Press space to continue";
            }
        }
        else if (ThePlayer.GetComponent<SnakeHead>().standardControl)
        {
            guiText.text = "Ctrl for Turbo mode!";
        }
        else
        {
            guiText.text = "All score doubled! (Ctrl to Normal mode)";
        }
    }

    public virtual void Update()
    {
        showTipRotation();
    }
}

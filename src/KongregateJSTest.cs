/*
 * Links the game to the host page's stats API through JavaScript. runIt asks the page to
 * initialise the API, and the page reports back through OnKongregateAPILoaded, which stores the
 * user's details. F toggles a small debug panel that shows these details and can submit the
 * current score.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class KongregateJSTest : MonoBehaviour
{
    public static bool isKongregate;

    public static String username = "Guest";

    public static int userId;

    public static String gameAuthToken = String.Empty;

    public String stat;

    public bool show;

    public GUISkin skinGui;

    public KongregateJSTest()
    {
        stat = "Score";
    }

    public static void runIt()
    {
        if (!isKongregate)
        {
            Debug.Log("KongregateJSTest runit OK!");
            // The two arguments name the GameObject and method the page calls back, so the
            // callback reaches OnKongregateAPILoaded only if this component sits on an object
            // named TextFPS.
            Application.ExternalEval("if(typeof(kongregateUnitySupport) != 'undefined'){" + " kongregateUnitySupport.initAPI('TextFPS', 'OnKongregateAPILoaded');}; ");
        }
    }

    public virtual void OnKongregateAPILoaded(object userInfoString)
    {
        isKongregate = true;
        // The user info must be pipe-separated as id|name|token; fewer than three fields throws.
        String[] userInfoParams = ((String)userInfoString).Split('|');
        userId = UnityBuiltins.parseInt(userInfoParams[0]);
        username = userInfoParams[1];
        gameAuthToken = userInfoParams[2];
    }

    public virtual void OnGUI()
    {
        GUI.skin = skinGui;
        if (show)
        {
            // The panel is 200 by 300 pixels, anchored to the bottom-right corner of the screen.
            GUILayout.BeginArea(new Rect(Screen.width - 200, Screen.height - 300, 200, 300));
            GUILayout.Label("Version: " + GetGameConstants.version);
            GUILayout.Label("Connected?: " + isKongregate);
            GUILayout.Label("Username: " + username);
            GUILayout.Label("UserId: " + userId);
            GUILayout.BeginHorizontal();
            GUILayout.Label(LadderAndStatistics.score.ToString("f0"));
            if (GUILayout.Button("Submit" + stat))
            {
                Application.ExternalCall("kongregate.stats.submit", stat, LadderAndStatistics.score.ToString("f0"));
            }

            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }
    }

    public virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.F))
        {
            show = !show;
        }
    }
}

/*
 * Shows an averaged frame rate in the attached GUIText, refreshed every updateInterval seconds; F
 * toggles its visibility.
 */
using System;
using UnityEngine;

[Serializable]
public class FPS : MonoBehaviour
{
    public float updateInterval;

    private float accum = 0.0f;
   
    private int frames = 0;
    private float timeleft;
	
    public FPS()
    {
       updateInterval = 0.5f;
    }

    public void Start()
    {
        if (!guiText)
        {
            print("FramesPerSecond needs a GUIText component!");
            enabled = false;
            return ;
        }
        timeleft = updateInterval;
    }

    public void Update()
    {
        timeleft -= Time.deltaTime;
        // Adds this frame's rate scaled by timeScale, e.g. deltaTime 0.02 at scale 1 adds 50.
        accum += Time.timeScale / Time.deltaTime;
        frames += 1;
        if (Input.GetKeyDown(KeyCode.F))
        {
            guiText.enabled = !guiText.enabled;
        }
        if (timeleft <= 0)
        {
            // Mean of the per-frame rates over the interval, not frames over elapsed time.
            guiText.text = (accum / frames).ToString("f2");
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}

/*
 * Destroys its own game object on the first frame the game is not paused.
 */
using System;
using UnityEngine;

[Serializable]
public class DestroyUnpaused : MonoBehaviour
{
    public void Update()
    {
        if (!FieldScript.gamePaused)
        {
            Destroy(gameObject);
        }
    }
}

/*
 * Shows a level-up banner with a drop shadow while the game is paused; run pauses play, spawns a
 * backdrop, sets the level text and clones itself as a black shadow, and Update destroys each copy
 * once play resumes.
 */
using UnityEngine;

[System.Serializable]
public class LevelUpFloatingText : MonoBehaviour {
    public GUISkin skinGui;
    public object shadowObject;
    public Vector3 currMovementVector = new Vector3(0,0,0);
    public Transform backTexture;
    public object backTextureObject ;
	
	// Update is called once per frame
	public void Update () {
		if (!FieldScript.gamePaused)
		{
			Destroy(gameObject);
		}
	}
	
	public void run() {
		FieldScript.gamePaused = true;
		backTextureObject = Instantiate(backTexture);
		Debug.Log("LevelUp!");
		guiText.fontSize = 60+LadderAndStatistics.levelNumber;
		guiText.text = "Level "+LadderAndStatistics.levelNumber;	
		
		shadowObject = Instantiate(gameObject);
		GameObject shadow = (GameObject)shadowObject;
		shadow.guiText.material.color = Color.black;
		// Positions are in screen fractions, so this shifts the shadow one pixel right and two
		// down.
		shadow.transform.position += new Vector3(1.0f/Screen.width, 0, 0);
		shadow.transform.position -= new Vector3(0, 2.0f/Screen.height, 0);		
	}
}

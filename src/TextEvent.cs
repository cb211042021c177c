/*
 * An on-screen message that pauses the game in Start and destroys itself once
 * FieldScript.gamePaused turns false. SetTextEvent reads a list of text, colour and line index,
 * and places the text. It then clones itself into a black drop shadow.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TextEvent : MonoBehaviour
{
	public System.Object shadowObject;
		
	public virtual void  Update ()
	{
		if (!FieldScript.gamePaused) {
			Destroy (this.gameObject);
		}
	}
	
	public virtual void  SetTextEvent (System.Object stringToGo)
	{	
		IList values = (IList)stringToGo;
		this.guiText.text = (string)values[0];
		this.guiText.material.color = (Color)values[1];
		Vector3 position = this.transform.position;
		position.y -= 40f * System.Convert.ToSingle (values[2]) / Screen.height;
		this.transform.position = position;
		
		// The clone is made after the text and placement are set, so it copies them. Because it
		// also carries this component, it disappears together with the original.
		shadowObject = Object.Instantiate (this.gameObject);
		GameObject shadow = (GameObject)shadowObject;
		shadow.guiText.material.color = Color.black;
		Vector3 shadowPosition = shadow.transform.position;
		shadowPosition.x += 1f / Screen.width;
		shadow.transform.position = shadowPosition;
		shadowPosition = shadow.transform.position;
		shadowPosition.y -= 2f / Screen.height;
		shadow.transform.position = shadowPosition;
	}
		
	public virtual void  Start ()
	{
		FieldScript.gamePaused = true;
	}
}

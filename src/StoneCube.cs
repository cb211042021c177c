/*
 * A stone block on the field grid. On Start it takes a position from
 * FieldScript.getRandomPositionWithConstraints, then rises from y -1.5 to 0 under a smoke effect.
 * Every move goes through changePosition: positionCube is set to the target first, then the new
 * cell is claimed, and either the old cell is freed and the transform follows or positionCube is
 * reverted. finishIt spawns a darkened explosion, frees the cell and destroys the object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StoneCube : MonoBehaviour
{
	[System.NonSerialized]
	public Vector3 positionCube = new Vector3 (-50, -2, -50);
	
	[System.NonSerialized]
	public int colorNumber = -1;
	public Transform explosion;
	public Transform smoke;
		
	public int snaked = -1;	
	
	public virtual Vector3 getPositionCube ()
	{
		return positionCube;
	}
	
	public virtual void  changePosition (System.Object savedPos)
	{
		// If setPosition refuses the cell, positionCube is restored to the saved value so it keeps
		// matching the transform. Only x and z are moved here, because y is left to moveSlowly.
		if (FieldScript.setPosition (this, positionCube)) {
			Vector3 saved = (Vector3)savedPos;
			FieldScript.freePosition (saved.x, saved.z);
			Vector3 position = this.transform.position;
			position.x = positionCube.x;
			this.transform.position = position;
			position = this.transform.position;
			position.z = positionCube.z;
			this.transform.position = position;
		} else {
			positionCube = (Vector3)savedPos;
		}
	}
	
	public virtual void  changePositionAbsolute (System.Object change)
	{		
		Vector3 savedPos = positionCube;
		positionCube = (Vector3)change;
		changePosition (savedPos);
	}
	
	public virtual void  changePositionRelative (System.Object change)
	{
		Vector3 savedPos = positionCube;
		positionCube = positionCube + (Vector3)change;
		changePosition (savedPos);
	}
	
	public virtual void  setRandomCubePosition ()
	{
		changePositionAbsolute (FieldScript.getRandomPositionWithConstraints ());
	}
	
	public virtual void  finishIt ()
	{
		Transform explosionObject = (Transform)Object.Instantiate (explosion, transform.position, transform.rotation);
		Color[] colorAnimation = explosionObject.GetComponent<ParticleAnimator> ().colorAnimation;
		// Colour keys 1 and 3 are set to black, and the edited array is assigned back to the
		// animator.
		colorAnimation[1] = Color.black;
		colorAnimation[3] = Color.black;
		explosionObject.GetComponent<ParticleAnimator> ().colorAnimation = colorAnimation;
		
		// The cell is freed using the transform position, which matches positionCube after a
		// successful move. gridFree is incremented along with it.
		FieldScript.freePosition (transform.position.x, transform.position.z);
		FieldScript.gridFree++;
		Destroy (gameObject);
	}
	
	public virtual bool  remove ()
	{
		Debug.Log ("Stone cube removal!");
		finishIt ();
		return true;
	}
	
	public virtual IEnumerator  moveSlowly (System.Object from, System.Object to)
	{
		Vector3 position = transform.position;
		position.y = System.Convert.ToSingle (from);
		transform.position = position;
		
		// Each of the 40 steps adds (to - from) / 40 to y and waits timePerMovementIngame / 40, so
		// the whole move takes about one movement time. From -1.5 to 0, each step adds 0.0375.
		for (int stepsTaken = 0; stepsTaken < 40; stepsTaken++) {
			position = transform.position;
			position.y = transform.position.y + (System.Convert.ToSingle (to) - System.Convert.ToSingle (from)) / 40;
			transform.position = position;
			yield return new WaitForSeconds (LadderAndStatistics.timePerMovementIngame / 40);
		}
	}
	
	public virtual void  Start ()
	{
		snaked = -1;
		colorNumber = -1;
		// The position is picked first so the smoke and the rise start at the chosen cell.
		setRandomCubePosition ();
		Vector3 position = transform.position;
		position.y = -1.5f;
		transform.position = position;
		Object.Instantiate (smoke, new Vector3 (transform.position.x, -0.5f, transform.position.z), transform.rotation);
		StartCoroutine (moveSlowly (-1.5f, 0));
	}
	
	public virtual void  Update ()
	{

	}
}

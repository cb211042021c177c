using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayCube : MonoBehaviour
{
	// Cube could be a part of the snake chain (linked to previous and/or next cube)
	[System.NonSerialized] public object previousCube;
	[System.NonSerialized] public object nextCube;
	[System.NonSerialized] public int colorNumber;

	// Cube has
	[System.NonSerialized] public Vector3 positionCube = new Vector3(-50, -2, -50);        // - position on the grid
	public Vector2 orientation = new Vector2 (0, 0);              // - cube's orientation
	public float jointHeight = 0.5f;                             // - height offset of the joint
	public Transform explosion;
	public Transform joint;
	public bool flyToInterfaceCubesToggle = true;
	public Texture[] colorTexture = new Texture[6];              // - texture of cube's faces
	public Texture[] colorTextureBright = new Texture[6];        // - brighter texture used on the joint
	
	[System.NonSerialized] public object jointCurr;				 // - is joint currently active? if not, containes null
	[System.NonSerialized] public int snaked = 0;
	
  public Vector3 savedPositionToDestroy = new Vector3(-1, -1, -1);
  public Color greyColor = new Color(0.4F, 0.4F, 0.4F);
  public float flashVar;
  public float timeFlashing = 1.0F;
	
	
	/* <<< PUBLICS >>> */
	public virtual void snakeIt()
	{
	   Debug.Log("Force snaked.");
       snaked = 1;
	}
	
	public virtual void  createJoint()
	{
		jointCurr = Instantiate(joint, transform.position, Quaternion.Euler(270, 0, 0));
		// Hides the cube body. From now on the joint is the visible part of the cube.
		transform.localScale = new Vector3(0, 0, 0);
		Transform jointTransform = (Transform)jointCurr;
		Vector3 jointPosition = jointTransform.position;
		jointPosition.y = jointPosition.y + jointHeight; // joint is raised by its height offset
		jointTransform.position = jointPosition;
    jointTransform.GetComponent<MeshRenderer>().material.color = greyColor;
    
    jointTransform.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", colorTextureBright[colorNumber]); // Set texture on joint
	}
	
	public virtual object getOrientation ()
	{
		if (snaked != 1)
        {
            // Callers get a boxed false instead of a Vector2 when the cube is not in the chain, so
            // they must check the type before casting.
            return false;
        }

        // if next cube is null, get orientation from movement vector
        if (nextCube == null)
        {
            // Without a next cube this is the head, so it faces opposite to the movement vector.
            Vector3 mv = SnakeHead.getMovementVector();
            orientation = new Vector2(-mv.x, -mv.z);
        }
        else
        {
            Transform nextTransform = ((PlayCube)nextCube).transform;

            // The axis with the larger distance to the next cube wins, and Sign turns it into a
            // unit step pointing away from that cube. A tie on both axes picks z.
            if (Mathf.Abs(transform.position.x - nextTransform.position.x) > Mathf.Abs(transform.position.z - nextTransform.position.z))
                orientation = new Vector2(Mathf.Sign(transform.position.x - nextTransform.position.x), 0);
            else
                orientation = new Vector2(0, Mathf.Sign(transform.position.z - nextTransform.position.z));
        }
        
        return orientation;
	}
	
	public virtual void setNextCube (object Cube)
	{
	    // create the joint when linked, remove it when unlinked
        snaked=1;
        // A joint is only created if none exists yet, so linking both neighbours creates a single
        // joint.
        if ((Cube != null) && (jointCurr == null))
        { createJoint();}
        else
        {
            // Unlinking one side removes the joint even if the other side is still linked.
            if ((Cube == null) && (jointCurr != null))
            { finishJointCurr(); }
        }
		
		nextCube = Cube;
		// The colour is set after linking and multiplies the face texture.
		renderer.material.color = greyColor;
	}
	
	public virtual void setPrevCube (object Cube)
	{
	    // create the joint when linked, remove it when unlinked
        snaked=1;
        if ((Cube != null) && (jointCurr == null))
        { createJoint();}
        else
        {
            if ((Cube == null) && (jointCurr != null))
            { finishJointCurr(); }
        }
        
        previousCube = Cube;
		renderer.material.color = greyColor;
	}
	
	public virtual void  changePosition( object savedPos )        //Changes positionCube and saves it position to FieldScript.
	{
	    // The grid must accept the new cell before the old one is freed. On refusal positionCube
	    // rolls back and the chain does not move.
	    if (FieldScript.setPosition(this, positionCube)) // if position is accepted, then change it on grid and on object
	    {
			Vector3 oldCell = (Vector3)savedPos;
			FieldScript.freePosition(oldCell.x, oldCell.z); // frees old grid cell
			
			Vector3 newPosition = transform.position;
			newPosition.x = positionCube.x;
			newPosition.z = positionCube.z;
			transform.position = newPosition;
            
			if (jointCurr != null) // special case: if jointed, update joint position too!
			{ 
				Transform jointTransform = (Transform)jointCurr;
				Vector3 jointPosition = jointTransform.position;
				jointPosition.x = positionCube.x;
				jointPosition.z = positionCube.z;
				jointTransform.position = jointPosition;
			}
            
            // The previous cube takes this cube's old cell, so the snake moves one cell at a time
            // down its whole length.
            if (previousCube != null)
            { ((PlayCube)previousCube).changePositionAbsolute(savedPos); } // the rest of the snake follows
        }
        else
        {
            // position not accepted, so restore original coords
            positionCube = (Vector3)savedPos;
        }
	}
	
	public virtual void  changePositionAbsolute( object change )
	{
		// Keep the old cell before overwriting it, because changePosition frees it and passes it
		// down the chain.
		Vector3 savedPos = positionCube;		//  here the index of CELL

		positionCube = (Vector3)change;
        changePosition(savedPos);
	}
	
	public virtual void  changePositionRelative( object change )
	{
		Vector3 savedPos = positionCube;		//  here the index of CELL

		positionCube += (Vector3)change;
        changePosition(savedPos);
	}
	
	public virtual void  setRandomColor()
	{
		colorNumber = LadderAndStatistics.getColorRandom();
		renderer.material.SetTexture("_MainTex", colorTexture[colorNumber]); // Set texture for first side
		renderer.material.color = greyColor;
    if (jointCurr != null)
    {
      Transform jointTransform = (Transform)jointCurr;
      jointTransform.GetComponent<MeshRenderer>().material.color = greyColor;
      jointTransform.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", colorTextureBright[colorNumber]); // Set texture on joint
    }
		// Each new colour also rotates the cube a further 90° around z.
		transform.Rotate(0,0,-90);
	}
	public virtual void  setRandomCubePosition()
	{
		object randomPosition = FieldScript.getRandomPositionWithConstraints(); // (safely) find random position (using constraints)
		
		// false means no free cell exists.
		if (!object.Equals(randomPosition, false))
        { changePositionAbsolute(randomPosition); }
        else
		{
			// Start continues after this call, so the cube gets a height and a spawn timer in the
			// same frame it is destroyed.
			Destroy(gameObject); // if position not found - destroy the cube, because it is impossible to place it on grid.
		}
	}
	
	public virtual void  finishJointCurr()
	{
		Transform jointTransform = (Transform)jointCurr;
		Destroy(jointTransform.GetComponent<MeshFilter>());
		Destroy(jointTransform.GetComponent<MeshRenderer>());
		Destroy(jointTransform.gameObject);
		jointCurr = null;
  }
	
	
	/* <<< PRIVATES >>> */
	public virtual IEnumerator  flyToInterfaceCubes ()
	{
      // When camera events are disabled the fly animation is skipped and the cube is destroyed at
      // once.
      if (GameObject.Find("TheCamera").GetComponent<CameraEvents>().enabled == true)
      {
          for (int i = 0; i < 50; i++)
          {
              // Each step keeps 95% of the scale, and shrinking stops once x drops to 0.05 or
              // below.
              if (transform.localScale.x > 0.05f)
                  transform.localScale = transform.localScale - 0.05f * transform.localScale;

              // The target is looked up on every step, so the cube follows the interface cube if
              // it moves.
              Vector3 interfaceCubePosition = ((Transform)((UnityScript.Lang.Array)GameObject.Find("TheCamera").GetComponent<CameraEvents>().testObjectFixed)[colorNumber]).position;
              Vector3 dest = savedPositionToDestroy - interfaceCubePosition;

              // Step i moves 2% of the way toward the interface cube, so after 50 steps it sits
              // 98% of the way there, at i = 49.
              transform.position = savedPositionToDestroy - dest * i * 0.02f;

              if (jointCurr != null)
              {
                  Transform jointTransform = (Transform)jointCurr;
                  if (jointTransform.localScale.x > 0.05f)
                  { jointTransform.localScale = jointTransform.localScale - 0.05f * jointTransform.localScale; }

                  jointTransform.position = savedPositionToDestroy - dest * i * 0.02f;
              }

              yield return new WaitForSeconds(0.05f);
          }
      }

    // The joint is destroyed separately because it is not a child of the cube.
    if (jointCurr != null)
    { finishJointCurr(); }
    
		Destroy(gameObject);
	}
	
	public virtual void finishIt ()
	{
		// explosion effect in the cube's colors
		Transform explosionTransform = (Transform)Instantiate(explosion, transform.position, transform.rotation);

		// The colour animation is read, changed and assigned back whole. Changing only the copied
		// array would not reach the animator.
		Color[] colorAnimation = explosionTransform.GetComponent<ParticleAnimator>().colorAnimation; // Getting colors from animation
		colorAnimation[1] = GetGameConstants.ColorList[colorNumber]; // Setting up colors
		colorAnimation[3] = GetGameConstants.ColorListSnake[colorNumber];
		explosionTransform.GetComponent<ParticleAnimator>().colorAnimation = colorAnimation; // Setting up all
		
		// The cell is freed by the cube's current world x and z, which must match its grid cell.
		FieldScript.freePosition(transform.position.x, transform.position.z); // mark free this field cell
		FieldScript.gridFree++;
		savedPositionToDestroy = transform.position;
		
		if (flyToInterfaceCubesToggle)
			StartCoroutine(flyToInterfaceCubes ());
		else
		{
            if (jointCurr != null)
            { finishJointCurr(); }
            
			Destroy(gameObject);
        }
	}
	
  // Removes the cube from the field, linking the snake chain around it.
  // Always returns false.
	public virtual bool remove ()
	{
	    // A cube that is not snaked has no links, so it is destroyed directly.
	    if (snaked == 0)
        {
            finishIt();
            return false;
        }
	    else
	    {
	        if ((previousCube == null) && (nextCube == null))
	        {
	            Debug.Log("Last cube left, removal declined.");
	            return false; // the last cube is never removed
	        }
	        else
	            if ((previousCube == null) && (nextCube != null))
	            {
	                // detach this cube from the chain
	                ((PlayCube)nextCube).previousCube = null;
                    finishIt();
	            }
	            else
	                if ((previousCube != null) && (nextCube == null))
	                {
	                    // is it moving now?
	                    // If not - we are in wrong place, because head must be the one to be moving!
	                    if (SnakeHead.CurrCube != this)
	                    {
	                        Debug.Log("ERROR! Head non-player cube found!");
	                        return false;
	                    }
	                        
	                    PlayCube previous = (PlayCube)previousCube;
	                    // set new CurrCube in SnakeHead
	                    SnakeHead.CurrCube = previousCube;
                        SnakeHead.movementVector = new Vector3(-previous.orientation.x, 0, -previous.orientation.y);
            
	                    previous.nextCube = null;
                        finishIt();
	                }
	                else
	                    if ((previousCube != null) && (nextCube != null))
	                    {
	                        // same check here!
	                        if (SnakeHead.CurrCube == this)
	                        {
	                            Debug.Log("ERROR! Non-head player cube found!");
	                            return false;
	                        }

	                        ((PlayCube)nextCube).previousCube = previousCube;
	                        ((PlayCube)previousCube).nextCube = nextCube;
                        finishIt();
	                    }
	    }
	  
    // Every path returns false, including successful removals.
    return false;
	}
	
	// Moves cube (and joint, if any) vertically from one height to another in 20 steps.
	public virtual IEnumerator moveSlowly(object from, object to )
	{
		float yPositionFrom, yPositionTo, newPositionY;
		yPositionFrom = System.Convert.ToSingle(from);
		yPositionTo = System.Convert.ToSingle(to);
		Vector3 startPosition = transform.position;
		startPosition.y = yPositionFrom;
		transform.position = startPosition;
        
		for (int i = 0; i < 20; i++)
		{
			// Each step adds 1/20 of the total climb to the current height, so 20 steps end at the
			// target height.
			newPositionY = transform.position.y + ((yPositionTo - yPositionFrom) / 20);
			Vector3 newPosition = transform.position;
			newPosition.y = newPositionY;
			transform.position = newPosition;
			
			// do the same for joint
			if (jointCurr != null)
			{
				Transform jointTransform = (Transform)jointCurr;
				Vector3 jointPosition = jointTransform.position;
				jointPosition.y = transform.position.y + jointHeight;
				jointTransform.position = jointPosition;
			}
			
			// Snaked cubes get no wait between steps, so all 20 steps run in one frame.
			if (snaked != 1)
			{
               yield return new WaitForSeconds (0.05f);
			}
		}
	}
	
	public virtual IEnumerator growSlowly(object timeToGrow)
	{
		Vector3 savedScale = transform.localScale;
		// A cube that is already snaked keeps its scale and never animates.
		if (snaked != 1)
		{ transform.localScale = 0.1f * savedScale; }
		else {
			yield break;
		}
		// Scale starts at 10% and adds 10% of the saved scale nine times, about 100% after the
		// loop. The final assignment removes any float drift.
		for (int iter = 1; iter < 10; iter++)
		{
			transform.localScale = transform.localScale + 0.1f * savedScale;
			
			// Once the cube gets snaked mid-animation, it snaps to full size and stops waiting.
			if (snaked != 1)
				yield return new WaitForSeconds (System.Convert.ToSingle(timeToGrow) / 9);
			else
			{
				transform.localScale = savedScale;
				yield break;
			}
		}
		
		transform.localScale = savedScale;
	}
	
	
	/* <<< MONOBEHAVIORS >>> */
	public virtual object getRangeFromHead()
	{
		Transform headTransform = ((Component)SnakeHead.CurrCube).transform;
		// Manhattan distance in the xz plane, for example head (2,5) and cube (5,4) give 3 + 1 =
		// 4.
		return Mathf.Abs(headTransform.position.x - transform.position.x) + Mathf.Abs(headTransform.position.z - transform.position.z);
	}
	public virtual void Start()
	{
	  // initialize the cube, taking into account that it has no order
    previousCube = null;
    nextCube = null;
    
    setRandomColor();
    setRandomCubePosition();
    
    // place the cube at its resting height
    Vector3 startPosition = transform.position;
    startPosition.y = 0.5f;
    transform.position = startPosition;
    
    // The spawn timer grows with the Manhattan distance from the head, multiplied by the time per
    // move. For example, 4 cells at 0.2 s gives 0.8.
    GameObject.Find("TheField").SendMessage("setSpawnTimer", ((float)getRangeFromHead() * LadderAndStatistics.timePerMovementIngame));
    
    // In turbo the growing time is divided by the turbo multiplier, so cubes appear faster to
    // match the faster movement.
    if (GameObject.Find("ThePlayer").GetComponent<SnakeHead>().standardControl == true)
        StartCoroutine( growSlowly(LadderAndStatistics.timePerMovementIngame) );
    else
        StartCoroutine( growSlowly(LadderAndStatistics.timePerMovementIngame/GetGameConstants.scoreMultiplierTurbo) );
  }
	
	public virtual void Update()
	{
	  // on each frame update joint position (also rotation - below!)
    if (jointCurr != null)
    {
        // While a joint exists, the cube's own mesh stays at zero scale every frame and only the
        // joint shows.
        transform.localScale = new Vector3(0, 0, 0);
        Transform jointTransform = (Transform)jointCurr;
  		  jointTransform.position = transform.position;
        Vector3 jointPosition = jointTransform.position;
        jointPosition.y = jointPosition.y + jointHeight;
        jointTransform.position = jointPosition;
    }
    
		if (snaked == 1 && FieldScript.gameOverFlag != 1)
		{	
			// Update the movement vector
			getOrientation();
			// Yaw from orientation: (1,0) gives 0, (-1,0) gives 180, (0,1) gives -90, (0,-1) gives
			// 90. Only one axis is non-zero, so the two terms never add together.
			transform.rotation = Quaternion.Euler(0, Mathf.Abs(orientation.x) * (90 - (orientation.x * 90)) - orientation.y * 90, 0);
			
			if (jointCurr != null)
  		{
  			((Transform)jointCurr).rotation = Quaternion.Euler(270, Mathf.Abs(orientation.x) * (90 - (orientation.x * 90)) - orientation.y * 90 + 90, 0);
  		}
		}
	}
}

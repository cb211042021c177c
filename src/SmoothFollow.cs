/*
 * Camera follow for the snake head. On each LateUpdate the horizontal view direction is turned
 * part of the way toward the snake's movement. The camera is then placed distanceWanted away from
 * the head, behind it along that direction and raised by camAngle, and turned to look at the head.
 * speedCoef sets how fast the camera turns and is taken from the game's movement timing.
 */
using UnityEngine;

[System.Serializable]
public class SmoothFollow : MonoBehaviour
{
    public float distanceWanted = 7.0f;
    public int angleRad = 50;
    [System.NonSerialized]
    public float camAngle;

    public SmoothFollow()
    {
        // angleRad holds degrees and is converted here. For example, 50 becomes about 0.873
        // radians.
        this.camAngle = Mathf.PI * this.angleRad / 180;
        // A shorter movement time gives a faster turn. For example, if the product of the two
        // timing values is 0.5, speedCoef is 4.
        this.speedCoef  = 2.0f / (LadderAndStatistics.timePerMovementIngame * LadderAndStatistics.timePerMovementMultiplier);
        this.targetPosition= new Vector3(0, 0, 0);
    }
    
    
    private float speedCoef ;
    private object target ;
    private Vector3 targetPosition;
    
    [Boo.Lang.DuckTyped]
    public virtual object getPointOnCircle(object vectorDirection)
    {
        var direction = (Vector3) vectorDirection;
        // The offset points opposite the direction and upward. At 50 degrees and distance 7 it is
        // about 4.5 units back and 5.36 units up.
        var offset = (((-1f * direction) * Mathf.Cos(this.camAngle)) + (new Vector3(0, 1, 0) * Mathf.Sin(this.camAngle)));
        return offset * distanceWanted;
    }
    
    
    
    public virtual Vector3 getCameraDirectionVector()
    {
        var targetTransform = (Transform) target;
        var direction =
            new Vector3(targetTransform.position.x - this.transform.position.x, 0, targetTransform.position.z - this.transform.position.z);
        direction.Normalize();
        return direction;
    }
    

    public virtual void LateUpdate()
    {

        this.camAngle = Mathf.PI * this.angleRad / 180;
        target = SnakeHead.MyEyes;
        // Stops when the head is missing or destroyed, using Unity's object null check.
        if ((!(target as UnityEngine.Object)))
            return;
        var targetTransform = (Transform) target;
         
        Vector3 movementVector;
        // After game over the movement vector is fetched with false instead of the default call.
        if(FieldScript.gameOverFlag ==0) 
                movementVector = SnakeHead.getMovementVector();
            else 
                movementVector = SnakeHead.getMovementVector(false);
        Vector3 direction =
            (getCameraDirectionVector() + (speedCoef * Time.deltaTime) * (movementVector - getCameraDirectionVector()));
        direction.Normalize();
        Vector3 cameraPosition =
            (targetTransform.position + (Vector3) getPointOnCircle(direction));
        if (this.targetPosition != targetTransform.position)
        {
            this.targetPosition = targetTransform.position;
        }
        this.transform.position = cameraPosition;
        transform.LookAt(targetTransform);
        ((CameraEvents) GetComponent("CameraEvents")).make3Dinterface();

    }

}

/*
 * Shows a floating score label as a GUIText, positioned in viewport coordinates (0 to 1). textSet
 * receives its arguments through SendMessage and sets the color, text and size. It then places the
 * label at the snake head's screen position, takes the snake's movement as the drift direction,
 * clones the object as a black shadow and finally sets go. From then on, Update drifts and fades
 * the label, keeps the shadow one pixel right and two pixels down with matching alpha, and
 * destroys the label once it leaves the top of the screen or becomes fully transparent.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class ScoreFloatingText : MonoBehaviour
{
    /// <summary>
    /// Stays 0 until textSet finishes; only the value 1 starts the drift and fade.
    /// </summary>
    public float go;
    public int timeToGo;
    public object shadowObject;
    public Vector3 currMovementVector;

    public ScoreFloatingText()
    {
        this.currMovementVector = new Vector3(0, 0, 0);
    }

    public virtual void Update()
    {
        var timeSeconds = 8.0f;
        if ((this.go == 1))
        {
            // Dividing by 8 makes the label drift at one eighth of currMovementVector per second.
            // Alpha drops by deltaTime/2, so a label starting at full alpha fades out in 2
            // seconds.
            float movementDeltaTime = Time.deltaTime / timeSeconds;
            this.gameObject.transform.position += movementDeltaTime * currMovementVector;
            var textColor = this.guiText.material.color;
            textColor.a -= movementDeltaTime * 4;
            this.guiText.material.color = textColor;
        }
        
        var shadow = this.shadowObject as GameObject;
        if ((shadow))
        {
            shadow.transform.position = this.transform.position;
            var shadowColor = shadow.guiText.material.color;
            shadowColor.a = this.guiText.material.color.a;
            shadow.guiText.material.color = shadowColor;
            var shadowPosition = shadow.transform.position;
            // The shadow is rebuilt from the label's position every frame, so the offset does not
            // pile up.
            shadowPosition.x += 1f / Screen.width;
            shadow.transform.position = shadowPosition;
            shadowPosition = shadow.transform.position;
            shadowPosition.y -= 2f / Screen.height;
            shadow.transform.position = shadowPosition;
        }
        
        
        // Viewport y above 1 means the text is off the top of the screen. Its shadow goes with it,
        // since the shadow only fades while the text does.
        if ((this.gameObject.transform.position.y > 1))
        {
            UnityEngine.Object.Destroy(this.gameObject);
            if ((shadow))
                UnityEngine.Object.Destroy(shadow);
        }
        // Only the label is destroyed here. Once it is gone its Update no longer runs, so nothing
        // moves the shadow after that.
        if ((this.guiText.material.color.a <= 0))
            UnityEngine.Object.Destroy(this.gameObject);
    }

    /// <summary>
    /// Coroutine that snaps y to from, then adds (to-from)/100 every 0.05 s, because 5 s / 0.05 s =
    /// 100 steps.
    /// </summary>
    public virtual IEnumerator moveSlowly(object from, object to)
    {
        float fromValue = Convert.ToSingle(from);
        float toValue = Convert.ToSingle(to);
        var startPosition = this.gameObject.transform.position;
        startPosition.y = fromValue;
        this.gameObject.transform.position = startPosition;
        float timeSeconds = 5.0f;
        float timeStep = 0.05f;
        int i = 0;
        while ((i < (timeSeconds / timeStep)))
        {
            var newY = this.gameObject.transform.position.y + ((toValue - fromValue) / (timeSeconds / timeStep));
            var position = this.gameObject.transform.position;
            position.y = newY;
            this.gameObject.transform.position = position;
            yield return new WaitForSeconds(timeStep);
            ++i;
        }
    }

    /// <summary>
    /// Integer scores use integer division, but other numbers are rounded, with ties going to even.
    /// So an int 30 gives 18+7 = 25, while a float 30 gives 18+7.5 = 25.5, which rounds to 26.
    /// </summary>
    private static int fontSizeFor(object score)
    {
        if (score is int)
            return 18 + ((int) score / 4);
        return Convert.ToInt32(18 + (Convert.ToSingle(score) / 4));
    }

    public virtual void textSet(object scoreColor)
    {
        var values = (IList) scoreColor;

        // values[0] is either a Color or an index into ColorListSnake.
        if ((values[0] is Color)) 
            this.guiText.material.color = (Color) values[0];
        else
            this.guiText.material.color = GetGameConstants.ColorListSnake[Convert.ToInt32(values[0])];
        
        // Non-string values must be IFormattable and are shown with no decimals. Strings always
        // get size 45.
        if (!(values[1] is string))
        {
            this.guiText.text = ((IFormattable) values[1]).ToString("f0", null);
            this.guiText.fontSize = fontSizeFor(values[1]);
        }
        else
        {
            this.guiText.text = string.Empty + values[1];
            this.guiText.fontSize = 45;
        }

        currMovementVector = SnakeHead.getMovementVector();
        // The snake moves on the world XZ plane, so its z component becomes screen-space y for the
        // drift.
        currMovementVector.y = currMovementVector.z;
        currMovementVector.z = 0;
        
        var position = this.gameObject.transform.position;
        // WorldToScreenPoint gives pixels, and dividing by the screen size turns them into the
        // viewport units that GUIText positions use.
        position.x = GameObject.Find("TheCamera").camera.WorldToScreenPoint(((Component) SnakeHead.MyEyes).transform.position).x /
                     Screen.width;
        this.gameObject.transform.position = position;
        
        position = this.gameObject.transform.position;
        position.y = GameObject.Find("TheCamera").camera.WorldToScreenPoint(((Component) SnakeHead.MyEyes).transform.position).y /
                     Screen.height;
        this.gameObject.transform.position = position;
        
        this.timeToGo = (int) Time.time;
        // Cloned before go is set, so the shadow's own copy has not been started.
        this.shadowObject = UnityEngine.Object.Instantiate(this.gameObject);
        var shadow = (GameObject) this.shadowObject;
        
        if (!(values[1] is string))
        {
            shadow.guiText.fontSize = fontSizeFor(values[1]);
        }
        else
        {
            shadow.guiText.fontSize = 45;
        }
        shadow.transform.position = this.transform.position;
        shadow.guiText.material.color = Color.black;
        var shadowPosition = shadow.transform.position;
        shadowPosition.x += 1f / Screen.width;
        shadow.transform.position = shadowPosition;
        shadowPosition = shadow.transform.position;
        shadowPosition.y -= 2f / Screen.height;
        shadow.transform.position = shadowPosition;
        this.go = 1;
    }

}

/*
 * At Start, fades the target sprite's colour from its current value to targetColor over
 * tweenDuration seconds with an iTween value tween.
 */
using UnityEngine;
using System.Collections;

public class TweenSpriteRenderer : MonoBehaviour
{
    public SpriteRenderer targetSpriteRenderer;
    public Color targetColor = Color.cyan;
    public float tweenDuration = 3f;

    void Start () 
    {
        Hashtable hash = new Hashtable();
        hash.Add("from", targetSpriteRenderer.color);
        hash.Add("to", targetColor);
        hash.Add("time", tweenDuration);
        // iTween sends each intermediate colour to OnColorUpdated by name, on this object.
        hash.Add("onupdate", "OnColorUpdated");
        hash.Add("onupdatetarget", gameObject);
        // The tween is attached to the sprite's object, so iTween.Stop on that object ends the
        // fade.
        iTween.ValueTo(targetSpriteRenderer.gameObject, hash);
    }

    void OnColorUpdated (Color color) 
    {
        targetSpriteRenderer.color = color;
    }
}

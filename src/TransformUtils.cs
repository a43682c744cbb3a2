/*
 * Shows or hides a transform's renderers and box colliders down to its grandchildren; a null
 * transform is ignored and deeper descendants are left untouched.
 */
using UnityEngine;

public class TransformUtils  
{

    public static void setDisplay( Transform pTransform , bool pValue)
    {
        if( pTransform != null)
        {
            if (pTransform.renderer != null)
            {
                pTransform.renderer.enabled = pValue;
                // The root collider is toggled only when the root also has a renderer.
                if (pTransform.GetComponent<BoxCollider2D>() != null)
                {
                    pTransform.GetComponent<BoxCollider2D>().enabled = pValue;
                }
            }
            foreach( Transform child in pTransform)
            {
                // A child's own collider is not toggled, and a child without a renderer also skips
                // all of its children.
                if( child.renderer != null)
                {
                    child.renderer.enabled = pValue;
                    foreach( Transform subChild in child)
                    {
                        if (subChild.renderer != null)
                        {
                            subChild.renderer.enabled = pValue;
                        }
                        if (subChild.GetComponent<BoxCollider2D>() != null)
                        {
                            subChild.GetComponent<BoxCollider2D>().enabled = pValue;
                        }
                    }
                }
            }
        }
    }
}

/*
 * Extension methods that change one or two components of a transform's world position, local
 * position or local scale. Each reads the current vector, builds a new Vector3 from the given
 * values and the components it keeps, and assigns it whole, because these properties return copies
 * whose fields cannot be set in place. setDisplay only forwards to TransformUtils.setDisplay.
 */
using UnityEngine;

/// <summary>
/// Sets one or two coordinates of a transform's position, local position or scale, keeping the
/// others.
/// </summary>
public static class TransformExtension
{
    public static void setXPosition(this Transform pTransform, float pX)
    {
        // Sets the world position; on a parented transform, localPosition changes to match.
        pTransform.position = new Vector3(pX, pTransform.position.y, pTransform.position.z);
    }

    public static void setYPosition(this Transform pTransform, float pY)
    {
        pTransform.position = new Vector3(pTransform.position.x, pY, pTransform.position.z);
    }

    public static void setXYPositions(this Transform pTransform, float pX, float pY)
    {
        pTransform.position = new Vector3(pX, pY, pTransform.position.z);
    }

    public static void setXLocalPosition(this Transform pTransform, float pX)
    {
        pTransform.localPosition = new Vector3(pX, pTransform.localPosition.y, pTransform.localPosition.z);
    }

    public static void setYLocalPosition(this Transform pTransform, float pY)
    {
        pTransform.localPosition = new Vector3(pTransform.localPosition.x, pY, pTransform.localPosition.z);
    }

    public static void setXYLocalPositions(this Transform pTransform, float pX, float pY)
    {
        pTransform.localPosition = new Vector3(pX, pY, pTransform.localPosition.z);
    }

    /// <summary>
    /// Works on localScale, so the value is relative to the parent, and the object's lossyScale
    /// still depends on the parents' scales.
    /// </summary>
    public static void setXScale(this Transform pTransform, float pX)
    {
        pTransform.localScale = new Vector3(pX, pTransform.localScale.y, pTransform.localScale.z);
    }

    public static void setYScale(this Transform pTransform, float pY)
    {
        pTransform.localScale = new Vector3(pTransform.localScale.x, pY, pTransform.localScale.z);
    }

    public static void setXYScale(this Transform pTransform, float pX, float pY)
    {
        pTransform.localScale = new Vector3(pX, pY, pTransform.localScale.z);
    }

    public static void setDisplay(this Transform pTransform, bool pValue)
    {
        TransformUtils.setDisplay(pTransform, pValue);
    }
}

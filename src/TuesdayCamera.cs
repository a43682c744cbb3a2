using UnityEngine;

/// <summary>
/// Visible edges of the main camera's view, relative to its centre (orthographic size and screen
/// aspect).
/// </summary>
public static class TuesdayCamera
{
    public static float getYTopBorder()
    {
        return Camera.main.orthographicSize;
    }

    public static float getYBottomBorder()
    {
        return -Camera.main.orthographicSize;
    }

    public static float getXRightBorder()
    {
        return Camera.main.orthographicSize * Screen.width / Screen.height;
    }

    public static float getXLeftBorder()
    {
        return -getXRightBorder();
    }

    public static float getScreenWidth()
    {
        return getXRightBorder() - getXLeftBorder();
    }

    public static float getScreenHeight()
    {
        return getYTopBorder() - getYBottomBorder();
    }
}

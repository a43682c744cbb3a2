using UnityEngine;

/// <summary>
/// Stat page with no paging; it keeps the empty base gotoPrev and gotoNext.
/// </summary>
public class OtherStats : StatView
{

    // Use this for initialization
    void Start()
    {
    }
}

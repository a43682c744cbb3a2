/*
 * Base for paged statistics views; navigation does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class StatView : MonoBehaviour {

    public virtual void gotoPrev()
    {
    }

    public virtual void gotoNext()
    {
    }

}

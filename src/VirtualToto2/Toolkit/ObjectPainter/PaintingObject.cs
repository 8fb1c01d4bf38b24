/*
 * Base class for paintable pooled objects: subclasses define the create and destroy hooks, and
 * CleanTimes exposes a counter that starts at 1.
 */
using UnityEngine;

public abstract class PaintingObject: MonoBehaviour
{
    protected int cleanTimes=1;

    public abstract void OnCreateObject();
    public abstract void OnDestroyObject();

    public int CleanTimes
    {
        get { return cleanTimes; }
        set { cleanTimes = value; }
    }
}

/*
 * ScrollRect subclass adding empty virtual Init and Dispose hooks for subclasses.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectInput : ScrollRect
{
    public virtual void Init()
    {

    }
    public virtual void Dispose()
    {

    }
}

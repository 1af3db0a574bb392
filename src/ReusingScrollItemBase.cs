/*
 * A MonoBehaviour with an int index and empty virtual hooks for subclasses to override.
 */
using UnityEngine.UI;
using UnityEngine;

public class ReusingScrollItemBase : MonoBehaviour
{
    //SortIndex 排序索引
    public int  index;

    public virtual void OnShow()
    {

    }

    public virtual void OnHide()
    {

    }

    public virtual void SetContent(int index, object data)
    {

    }

    public virtual void OnDrag()
    {

    }
}

/*
 * A seat belt that the player pulls down by its head. Each physics step, the belt graphic is
 * stretched to span from the tail to the head. Dragging sets a clamped target that the head
 * chases. Dropping the head short of the end springs it back to its start, while reaching the end
 * leaves it fastened.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 安全带
/// </summary>
public class LifeBelt : MonoBehaviour
{
    public RectTransform tail;
    public RectTransform belt;
    public RectTransform head;

    /// <summary>
    /// 安全带长度
    /// </summary>
    private float beltLen;

    /// <summary>
    /// 尾巴的起始位置
    /// </summary>
    private Vector2 startPos;

    /// <summary>
    /// 最终位置
    /// </summary>
    private Vector2 endPos;

    /// <summary>
    /// 是否在移动,防止跟随时多次调用
    /// </summary>
    private bool isMoving;

    /// <summary>
    /// head的起始位置
    /// </summary>
    private Vector2 headStartPos;

    /// <summary>
    /// 目标位置
    /// </summary>
    private Vector2 targetPos;

    private void Awake()
    {
        Debug.Log("awake");
        head.GetComponent<DragObj>().AddEvent(OnBeltDown, OnBeltUp, OnBeltDrag);
        startPos = tail.anchoredPosition;
        // The end stop is one tail height below the tail's starting y. Example: a tail at y 0 with
        // height 200 gives an end at y -200.
        endPos = startPos - new Vector2(0, tail.sizeDelta.y);
        headStartPos = head.anchoredPosition;
    }

    private void CountBelt()
    {
        // Recomputed every step, even when idle, so the belt follows the head during both dragging
        // and spring-back.
        beltLen = Mathf.Abs(head.anchoredPosition.y - tail.anchoredPosition.y);
        belt.sizeDelta = new Vector2(belt.sizeDelta.x, beltLen);
    }

    private void FixedUpdate()
    {
        CountBelt();
        if (!isMoving)
        {
            return;
        }

        if (Vector2.Distance(targetPos, head.anchoredPosition) > 1)
        {
            head.anchoredPosition =
                Vector2.MoveTowards(head.anchoredPosition, targetPos, 3000 * Time.fixedDeltaTime);
            if (Vector2.Distance(targetPos, head.anchoredPosition) <= 1)
            {
                isMoving = false;
                head.anchoredPosition = targetPos;
            }
        }
    }

    private void OnBeltDown(PointerEventData data)
    {
        Debug.Log("belt down");
    }

    private void OnBeltUp(PointerEventData data)
    {
        Debug.Log("belt up");
        // Only a target exactly at the end counts as fastened. Anything short sends the head back
        // to its starting y, keeping x at the target's x.
        if (targetPos.y != endPos.y)
        {
            targetPos.y = headStartPos.y;
            isMoving = true;
        }
    }

    private void OnBeltDrag(PointerEventData data)
    {
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(head.parent as RectTransform, data.position,
                UIManager.UICamera(), out var endPos))
        {
            var y = endPos.y;
            // The local endPos shadows the field, hence this.endPos. Targets clamp between the
            // tail's start and the end stop, with x fixed at 0. Example: pointer y -250 gives -200
            // and logs completion, while y -120 is followed as is.
            if (y < startPos.y)
            {
                if (y <= this.endPos.y)
                {
                    targetPos = new Vector2(0, this.endPos.y);
                    Debug.Log("belt complete");
                }
                else
                {
                    targetPos = new Vector2(0, y);
                }
            }
            else
            {
                targetPos = new Vector2(0, startPos.y);
            }

            isMoving = true;
        }
    }
}

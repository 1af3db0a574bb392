/*
 * A gear lever for P, R, N and D that the player drags up and down on the UI. Awake splits the
 * span from upBorder to downBorder into four evenly spaced stop heights. Dragging sets a clamped
 * target that FixedUpdate chases each physics step. Releasing snaps the handle to the nearest stop
 * through SetGear, which also lights only the matching child HAState. The current gear is read
 * through GetGear.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 档位
/// </summary>
public class AT : MonoBehaviour
{
    /// <summary>
    /// Order matters: each value's integer is used as an index into the stop heights and into the
    /// child HAState array.
    /// </summary>
    public enum Gear
    {
        P,
        R,
        N,
        D
    }

    /// <summary>
    /// 档位节点
    /// </summary>
    private HAState[] hAStates;

    private Vector2 targetPos;
    public RectTransform gear;

    /// <summary>
    /// 拉条的上边界
    /// </summary>
    public Vector2 upBorder;

    /// <summary>
    /// 拉条的下边界
    /// </summary>
    public Vector2 downBorder;

    private float[] gearBoder;
    private Gear curGear;

    private float gearX;

    /// <summary>
    /// 是否在移动,防止跟随时多次调用
    /// </summary>
    private bool isMoving;

    public Camera uiCamera;

    public Gear GetGear()
    {
        return curGear;
    }

    private void Awake()
    {
        hAStates = GetComponentsInChildren<HAState>();
        gearX = gear.anchoredPosition.x;
        gear.GetComponent<DragObj>().AddEvent(OnGearDown, OnGearUp, OnGearDrag);
        gearBoder = new float[4];
        // Four stops need three gaps. With upBorder.y 0 and downBorder.y -300, perY is -100 and
        // the stops are 0, -100, -200 and -300 for P, R, N and D.
        var perY = (downBorder.y - upBorder.y) / 3;
        for (int i = 0; i < 4; i++)
        {
            gearBoder[i] = perY * i + upBorder.y;
        }
    }

    private void Start()
    {
        //一开始是 P挡
        SetGear(Gear.P);
    }

    /// <summary>
    /// 当前y值最接近哪个档位
    /// </summary>
    /// <returns></returns>
    private int NearestGear()
    {
        // Starts above any expected distance, and because the test is strict a tie keeps the lower
        // index. Example: y -140 against 0, -100, -200, -300 gives distances 140, 40, 60, 160, so
        // index 1 (R).
        var minDistance = 100000f;
        var nearGear = 0;
        for (int i = 0; i < gearBoder.Length; i++)
        {
            var distance = Mathf.Abs(gear.anchoredPosition.y - gearBoder[i]);
            if (distance < minDistance)
            {
                minDistance = distance;
                nearGear = i;
            }
        }

        return nearGear;
    }

    public void SetGear(Gear gear)
    {
        curGear = gear;
        for (int i = 0; i < hAStates.Length; i++)
        {
            // The child order from GetComponentsInChildren must match the enum order, since child
            // i is switched on only when i equals the gear's index.
            hAStates[i].SetState((int) (gear) == i);
        }

        this.gear.anchoredPosition = new Vector2(gearX, gearBoder[(int) gear]);
    }

    private void FixedUpdate()
    {
        if (!isMoving)
        {
            return;
        }

        // Moves at 3000 units per second, snaps exactly onto the target once within 1 unit, and
        // then stops following.
        if (Vector2.Distance(targetPos, gear.anchoredPosition) > 1)
        {
            gear.anchoredPosition =
                Vector2.MoveTowards(gear.anchoredPosition, targetPos, 3000 * Time.fixedDeltaTime);
            if (Vector2.Distance(targetPos, gear.anchoredPosition) <= 1)
            {
                isMoving = false;
                gear.anchoredPosition = targetPos;
            }
        }
    }

    private void OnGearDown(PointerEventData data)
    {
    }

    private void OnGearUp(PointerEventData data)
    {
        // Clearing the follow flag after SetGear keeps FixedUpdate from pulling the handle off the
        // snapped stop.
        SetGear((Gear) NearestGear());
        isMoving = false;
    }

    private void OnGearDrag(PointerEventData data)
    {
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(gear.parent as RectTransform, data.position,
                uiCamera, out var endPos))
        {
            var y = endPos.y;
            // Clamps the pointer's local y into the bar, taking downBorder as lying below
            // upBorder. The x stays fixed at the handle's starting x.
            if (y < upBorder.y)
            {
                if (y <= downBorder.y)
                {
                    targetPos = new Vector2(gearX, downBorder.y);
                }
                else
                {
                    targetPos = new Vector2(gearX, y);
                }
            }
            else
            {
                targetPos = new Vector2(gearX, upBorder.y);
            }

            isMoving = true;
        }
    }
}

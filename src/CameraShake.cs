using System.Collections;
using UnityEngine;

/// <summary>
/// 屏幕抖动：一小段时间内随机偏移自身位置，结束后复位
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float distance;
    public Vector3 rotationAmount;
    private const float shakeTime = 0.3f;
    private bool isShaking;

    public void DoShake()
    {
        // A shake already running keeps going, so the position it puts back stays the original one.
        if (!isShaking)
        {
            StartCoroutine(Shake());
        }
    }

    private IEnumerator Shake()
    {
        isShaking = true;
        Vector3 originPos = transform.localPosition;
        float endTime = Time.time + shakeTime;
        while (Time.time < endTime)
        {
            transform.localPosition = originPos + new Vector3(Random.Range(-distance, distance), Random.Range(-distance, distance), 0);
            yield return null;
        }
        transform.localPosition = originPos;
        isShaking = false;
    }
}

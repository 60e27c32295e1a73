/*
 * Jitters the object's local position by up to 6 units each frame for the given time.
 */
using UnityEngine;

// 抖动：StartShake 后每帧随机偏移一点，时间到了回到原位。
// 别的代码（动画、卡牌复用）在抖动中改了位置时，以新位置为准。
public class UIShakeMono : MonoBehaviour
{
    private float shakeTime;
    private Vector3 offset;
    private Vector3 shakePos;

    public void StartShake(float seconds)
    {
        shakeTime = seconds;
    }

    void Update()
    {
        if (shakeTime <= 0)
        {
            return;
        }
        Vector3 pos = transform.localPosition;
        // If the position still matches the last shake position, only the shake moved it, so the
        // offset is removed. Otherwise the new position becomes the base.
        Vector3 basePos = pos == shakePos ? pos - offset : pos;
        shakeTime -= Time.deltaTime;
        offset = shakeTime > 0 ? new Vector3(Random.Range(-6f, 6f), Random.Range(-6f, 6f), 0) : Vector3.zero;
        shakePos = basePos + offset;
        transform.localPosition = shakePos;
    }
}

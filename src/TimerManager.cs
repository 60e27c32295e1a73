/*
 * Repeating timers advanced by Update. Each Timer adds either deltaTime or Time.unscaledDeltaTime
 * to time and calls back whenever time reaches interval, keeping the remainder. Dispose also flags
 * the timers it removes, so a pass that is already running skips them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Timer
{
    public TimerTickCallback onTimerTick;
    public float interval;
    public float time;
    public bool ignoreTimeScale;
    public bool disposed;
}

// 计时器：每隔 interval 秒回调一次，直到用同一个回调 Dispose。由 GameMain.Update 驱动。
public class TimerManager
{
    private List<Timer> timers = new List<Timer>();

    // ignoreTimeScale 为 true 时按真实时间计时（和 NGUI 的动画一样不受 timeScale 影响）
    public void Schedule(float seconds, TimerTickCallback cb, bool ignoreTimeScale = false)
    {
        Timer timer = new Timer();
        timer.onTimerTick = cb;
        timer.interval = seconds;
        timer.ignoreTimeScale = ignoreTimeScale;
        timers.Add(timer);
    }

    public void Dispose(TimerTickCallback cb)
    {
        for (int i = timers.Count - 1; i >= 0; i--)
        {
            // Delegates compare equal when they share method and target, so passing a method group
            // again matches the one given to Schedule.
            if (timers[i].onTimerTick == cb)
            {
                timers[i].disposed = true;
                timers.RemoveAt(i);
            }
        }
    }

    public void Update(float deltaTime)
    {
        // 回调里可能新建或移除计时器，所以遍历副本，并跳过本帧里已被移除的
        Timer[] list = timers.ToArray();
        for (int i = 0; i < list.Length; i++)
        {
            Timer timer = list[i];
            if (timer.disposed)
            {
                continue;
            }
            timer.time += timer.ignoreTimeScale ? Time.unscaledDeltaTime : deltaTime;
            if (timer.time >= timer.interval)
            {
                // There is at most one tick per Update. With interval 2, time 1.9 and a step of
                // 0.3, it fires and keeps 0.2.
                timer.time -= timer.interval;
                timer.onTimerTick(timer);
            }
        }
    }
}

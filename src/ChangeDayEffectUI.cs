/*
 * A singleton full-screen fade. Open stores the total duration and then either restarts the effect
 * on an existing panel or creates the panel, whose Awake starts it. Play tweens the background
 * alpha from 0 to 1 over half the time and schedules FadeOut. FadeOut tweens from 1 to 0 and
 * schedules Close. For example, Open(2) fades in over 1 s and out over 1 s.
 */
using UnityEngine;

/// <summary>
/// 转场：全屏黑幕前一半时间淡入、后一半淡出，到时自己关闭。
/// </summary>
public class ChangeDayEffectUI : UILogicBase
{
    private static ChangeDayEffectUI _instance;

    public static ChangeDayEffectUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ChangeDayEffectUI();
            }
            return _instance;
        }
    }

    float time;

    public void Open(float seconds)
    {
        time = seconds;
        if (mono != null)
        {
            Play();
            return;
        }
        PanelManager.Instance.CreatePanel(EUILogicType.ChangeDayEffectUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        Play();
    }

    void Play()
    {
        Fade(0, 1);
        // Pending FadeOut and Close timers are dropped first, so reopening mid-fade cannot let an
        // old timer fade or close the new run early.
        Singleton<TimerManager>.Instance.Dispose(FadeOut);
        Singleton<TimerManager>.Instance.Dispose(Close);
        Singleton<TimerManager>.Instance.Schedule(time / 2, FadeOut);
    }

    void Fade(float from, float to)
    {
        TweenAlpha tween = transform.Find("bg").gameObject.GetComponent<TweenAlpha>();
        tween.from = from;
        tween.to = to;
        // Both halves use time / 2, matching the timer delays scheduled alongside them.
        tween.duration = time / 2;
        tween.ResetToBeginning();
        tween.PlayForward();
    }

    void FadeOut(Timer timer)
    {
        Singleton<TimerManager>.Instance.Dispose(FadeOut);
        Fade(1, 0);
        Singleton<TimerManager>.Instance.Schedule(time / 2, Close);
    }

    void Close(Timer timer)
    {
        Singleton<TimerManager>.Instance.Dispose(Close);
        CloseUI();
    }
}

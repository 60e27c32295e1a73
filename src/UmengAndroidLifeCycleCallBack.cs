/*
 * Survives scene loads and forwards application pause, resume and quit to the Analytics class as
 * onPause, onResume and onKillProcess.
 */
using UnityEngine;
using Umeng;

/// <summary>
/// Android统计SDK生命周期回调
/// </summary>
public class UmengAndroidLifeCycleCallBack : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject.transform.gameObject);
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
            Analytics.onPause();
        else
            Analytics.onResume();
    }

    void OnApplicationQuit()
    {
        Analytics.onKillProcess();
    }
}

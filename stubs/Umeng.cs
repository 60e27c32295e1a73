// Stands in for the Umeng analytics SDK (Umeng.Analytics): each call is recorded through Debug.Log.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void onPause() => Debug.Log("Umeng onPause");
        public static void onResume() => Debug.Log("Umeng onResume");
        public static void onKillProcess() => Debug.Log("Umeng onKillProcess");
    }
}

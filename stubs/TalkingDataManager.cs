// Stands in for the game's TalkingData analytics wrapper (TalkingDataManager): each call is recorded
// through Debug.Log.
using UnityEngine;

public class TalkingDataManager
{
    static readonly TalkingDataManager instance = new TalkingDataManager();

    public static TalkingDataManager GetInstance() => instance;

    /// <summary>
    /// In this stub every call only writes to the Unity log, and nothing is sent.
    /// </summary>
    public void TDOnEvent(string eventId) => Debug.Log("TalkingData event " + eventId);
    public void TDOnBegin(string mission) => Debug.Log("TalkingData begin " + mission);
    public void TDOnCompleted(string mission) => Debug.Log("TalkingData completed " + mission);
    public void TDOnFailed(string mission, string cause) => Debug.Log("TalkingData failed " + mission + ": " + cause);
    public void TDSetLevel(int level) => Debug.Log("TalkingData level " + level);
    public void AddEvent(string key, string value) => Debug.Log("TalkingData value " + key + "=" + value);
}

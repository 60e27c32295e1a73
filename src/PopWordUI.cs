/*
 * Panel logic for floating lines and a top banner, reached through its own lazily created
 * Instance. Pop and ShowTopTip open the panel first when mono is null. Pop's tweens and its timed
 * Destroy all end at 1.5 seconds. ShowTopTip leaves the hiding of the banner to a TimerManager
 * callback.
 */
using UnityEngine;

/// <summary>
/// 飘字：Pop 飘一行字，约 1.5 秒后消失，可同时飘几行；ShowTopTip 在顶部显示约 2 秒的横幅。
/// </summary>
public class PopWordUI : UILogicBase
{
    private static PopWordUI _instance;

    public static PopWordUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PopWordUI();
            }
            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.PopWordUI);
    }

    public void Pop(string text)
    {
        Pop(text, Color.white);
    }

    public void Pop(string text, Color color)
    {
        if (mono == null)
        {
            Open();
        }
        // Lines that are still floating stay children of words until they are destroyed. With two
        // of them, childCount is 2, so the new line starts at y -80 and rises to y 20.
        Transform words = transform.Find("words");
        // 新的一行排在正在飘的几行下面，一起向上飘
        Vector3 pos = new Vector3(0, -40 * words.childCount, 0);
        GameObject obj = GameObject.Instantiate(transform.Find("item").gameObject);
        obj.transform.parent = words;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = pos;
        obj.SetActive(true);

        UILabel label = obj.GetComponent<UILabel>();
        label.text = text;
        label.color = color;

        TweenPosition tp = obj.GetComponent<TweenPosition>();
        tp.from = pos;
        tp.to = pos + new Vector3(0, 100, 0);
        tp.duration = 1.5f;
        tp.ResetToBeginning();
        tp.PlayForward();

        TweenAlpha ta = obj.GetComponent<TweenAlpha>();
        ta.from = 1;
        ta.to = 0;
        // The fade waits 1 second and lasts 0.5, so it ends together with the move and the Destroy
        // below.
        ta.delay = 1f;
        ta.duration = 0.5f;
        ta.ResetToBeginning();
        ta.PlayForward();

        Object.Destroy(obj, 1.5f);
    }

    public void ShowTopTip(string text)
    {
        if (mono == null)
        {
            Open();
        }
        transform.Find("top").gameObject.SetActive(true);
        transform.Find("top/Label").gameObject.GetComponent<UILabel>().text = text;
        // 再来一条时重新计时
        Singleton<TimerManager>.Instance.Dispose(HideTopTip);
        // Schedule repeats every 2 seconds, but HideTopTip disposes its own timer. The banner is
        // therefore hidden once, 2 seconds after the latest call.
        Singleton<TimerManager>.Instance.Schedule(2f, HideTopTip);
    }

    void HideTopTip(Timer timer)
    {
        Singleton<TimerManager>.Instance.Dispose(HideTopTip);
        // If the panel was closed in the meantime, only the timer is removed.
        if (mono != null)
        {
            transform.Find("top").gameObject.SetActive(false);
        }
    }
}

/*
 * A singleton message box. Open stores the text and one kind of callback, then updates the live
 * panel or creates it; Awake binds ok and cancel, then shows the text. Show hides cancel unless a
 * confirm callback is set. Close takes copies of both callbacks and clears the fields, closes the
 * panel, then invokes whichever callback was set.
 */
using UnityEngine;

/// <summary>
/// 消息框：OpenMassageTip 只有确定；OpenMassageConfim 确定回调 true、取消回调 false。都先关闭再回调。
/// </summary>
public class MessageBoxUI : UILogicBase
{
    private static MessageBoxUI _instance;

    public static MessageBoxUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MessageBoxUI();
            }
            return _instance;
        }
    }

    string text;
    EventWithNoArgs tipBack;
    ActionBoolBack confimBack;

    public void OpenMassageTip(string text, EventWithNoArgs back)
    {
        Open(text, back, null);
    }

    public void OpenMassageConfim(string text, ActionBoolBack back)
    {
        Open(text, null, back);
    }

    /// <summary>
    /// Opening again while a box is showing replaces its text and callback, and the earlier
    /// callback is never invoked.
    /// </summary>
    void Open(string text, EventWithNoArgs tip, ActionBoolBack confim)
    {
        this.text = text;
        tipBack = tip;
        confimBack = confim;
        if (mono != null)
        {
            Show();
            return;
        }
        PanelManager.Instance.CreatePanel(EUILogicType.MessageBoxUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("info/ok").gameObject, (obj) => { Close(true); });
        // Cancel is bound even for tips; Show hides it then, so only ok can close a tip.
        mono.AddClick(transform.Find("info/cancel").gameObject, (obj) => { Close(false); });
        Show();
    }

    void Show()
    {
        transform.Find("info/desc").gameObject.GetComponent<UILabel>().text = text;
        transform.Find("info/cancel").gameObject.SetActive(confimBack != null);
    }

    void Close(bool ok)
    {
        EventWithNoArgs tip = tipBack;
        ActionBoolBack confim = confimBack;
        // Clearing the fields before invoking lets a callback open a new box without its fresh
        // callback being wiped afterwards.
        tipBack = null;
        confimBack = null;
        CloseUI();
        if (tip != null)
        {
            // A tip callback ignores which button closed the box.
            tip();
        }
        if (confim != null)
        {
            confim(ok);
        }
    }
}

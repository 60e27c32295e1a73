/*
 * The settings panel singleton. Awake binds the close, music, sound and language buttons, then
 * Refresh fills every label in the current language. A music or sound tap flips a 1/0 PlayerPrefs
 * value and saves it. The music tap then calls PlayMusic, which stops the music when the value is
 * now 0. The language tap advances the saved language index, reinitialises Language, and rewrites
 * the labels of all panels under the same parent before refreshing its own.
 */
using UnityEngine;

/// <summary>
/// 设置：音乐、音效开关（PlayerPrefs 的 music、sound），语言切换（PlayerPrefs 的 Language.LanguageTag）。
/// </summary>
public class GameSetUI : UILogicBase
{
    private static GameSetUI _instance;

    public static GameSetUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameSetUI();
            }
            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.GameSetUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("info/Button").gameObject, (obj) => {
            CloseUI();
        });
        mono.AddClick(transform.Find("info/music").gameObject, (obj) => {
            Flip("music");
            // 关了就停掉音乐，开了重新放菜单音乐
            AudioTools.PlayMusic("logo1_soundpkg", 0.6f, true);
        });
        mono.AddClick(transform.Find("info/sound").gameObject, (obj) => {
            Flip("sound");
        });
        mono.AddClick(transform.Find("info/language").gameObject, ChangeLanguage);
        Refresh();
    }

    void Flip(string key)
    {
        // A missing key counts as 1 (on), so the first tap ever writes 0.
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 1) == 1 ? 0 : 1);
        PlayerPrefs.Save();
        Refresh();
    }

    void Refresh()
    {
        transform.Find("info/title").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.youxishezhi);
        transform.Find("info/music/name").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.yinyue);
        transform.Find("info/music/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(PlayerPrefs.GetInt("music", 1) == 1 ? Language.kaiqi : Language.guangbi);
        transform.Find("info/sound/name").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.yinxiao);
        transform.Find("info/sound/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(PlayerPrefs.GetInt("sound", 1) == 1 ? Language.kaiqi : Language.guangbi);
        // The language button shows the current language's name rather than an on/off word.
        transform.Find("info/language/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguageName();
    }

    /// <summary>
    /// Steps Type through the table's language columns. The open panels' labels are first put
    /// back to the authored first column, because ChangLanguage only maps from that column.
    /// </summary>
    void ChangeLanguage(GameObject go)
    {
        // Type is 1-based, as the Lang[type - 1] lookup shows.
        int old = Language.Type;
        // Every language row has one Lang entry per header column after Id, so any row gives the
        // language count.
        int count = DataManager.Instance.GetLanguageConfig(Language.youxishezhi).Lang.Count;
        // The index wraps: with 3 languages, 3 becomes 1 and 1 becomes 2.
        PlayerPrefs.SetInt(Language.LanguageTag, old % count + 1);
        PlayerPrefs.Save();
        Language.Init();
        Language.ChangeConfigString();

        // This panel's parent is the root walked, so labels in the other open panels are rewritten
        // too.
        Transform root = transform.parent;
        // This must run before ChangLanguage and uses the old type, because labels still hold text
        // in the previous language.
        ResetLabel(root, old);
        Language.ChangLanguage(root);
        Refresh();
    }

    void ResetLabel(Transform trans, int type)
    {
        UILabel label = trans.gameObject.GetComponent<UILabel>();
        if (label != null)
        {
            foreach (LanguageConfig config in DataManager.Instance.GetLanguageTable().Data)
            {
                // Only rows with ids 2000 and up are checked, and the label must equal the old
                // text exactly. For example, with old type 2, a label showing a row's Lang[1] goes
                // back to that row's Lang[0]; the first matching row wins.
                if (config.Id >= 2000 && label.text == config.Lang[type - 1])
                {
                    label.text = config.Lang[0];
                    break;
                }
            }
        }
        // childCount includes inactive children, so hidden labels are reset as well.
        for (int i = 0; i < trans.childCount; i++)
        {
            ResetLabel(trans.GetChild(i), type);
        }
    }
}

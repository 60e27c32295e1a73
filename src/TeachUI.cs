using UnityEngine;

/// <summary>
/// Tutorial of the first battle: the pages of Language.teachTitle / teachinfo one after another.
/// After the last one the step is saved, so later battles skip it.
/// </summary>
public class TeachUI : UILogicBase
{
    private static TeachUI _instance;
    private int index = 0;

    public static TeachUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TeachUI();
            }
            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.TeachUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        index = 0;
        ShowPage();
        mono.AddClick(transform.Find("next").gameObject, Next);
    }

    /// <summary>
    /// Starts from the first page, the arrow pointing at the hero.
    /// </summary>
    public void StartTeach(GameObject heroobj)
    {
        if (mono == null) return;
        index = 0;
        ShowPage();
        transform.Find("arrow").localPosition = heroobj.transform.localPosition + new Vector3(0, 150, 0);
    }

    private void ShowPage()
    {
        transform.Find("title").GetComponent<UILabel>().text = Language.GetLanguage(Language.teachTitle[index]);
        transform.Find("info").GetComponent<UILabel>().text = Language.GetLanguage(Language.teachinfo[index]);
    }

    private void Next(GameObject go)
    {
        index++;
        if (index < Language.teachTitle.Length)
        {
            ShowPage();
            return;
        }
        GameData.Instance.TeachID = 1;
        GameData.Instance.Save();
        CloseUI();
    }
}

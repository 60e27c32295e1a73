/*
 * Offers gold in exchange for watching a video, as a lazily created singleton panel. Open asks
 * PanelManager to build the panel, Awake wires the close and confirm buttons and logs an analytics
 * event, and confirm requests a movie from CyritecInterface. AdAward grants 1000 gold, saves,
 * plays a sound, shows a popup and closes the panel.
 */
using UnityEngine;

public class GoldMovieUI : UILogicBase
{
    private static GoldMovieUI _instance;

    public GoldMovieUI()
    { }

    public static GoldMovieUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GoldMovieUI();
            }
            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.GoldMovieUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);

        mono.AddClick(transform.Find("info/Button").gameObject,Close);
        mono.AddClick(transform.Find("info/ok").gameObject, ShowMovie);

        TalkingDataManager.GetInstance().TDOnEvent("GoldMovieUI_open");
    }

    void Close(GameObject go)
    {
        CloseUI();
        TalkingDataManager.GetInstance().TDOnEvent("GoldMovieUI_Close");
    }

    void ShowMovie(GameObject go)
    {
        TalkingDataManager.GetInstance().TDOnEvent("GoldMovieUI_ShowMovie");

        CyritecInterface.GetInstance().ShowMovie((int)EGTeCyriTecEventType.ShowValid);
    }

    public void AdAward()
    {
        TalkingDataManager.GetInstance().TDOnEvent("GoldMovieUI_Award");

        // Save runs at once, so the grant is on disk even if the player leaves before any later
        // save.
        Singleton<GameData>.Instance.AddGold(1000);
        Singleton<GameData>.Instance.Save();

        AudioTools.PlaySound("jinbi_soundpkg");
        PopWordUI.Instance.Pop(Language.GetLanguage(Language.jinbi)+"+ 1000",Color.yellow);
        CloseUI();
    }
}

/*
 * Shows the end-of-battle panel with the gold earned, the stage's best score, and a button that
 * either asks for a movie to earn a revive or starts a new battle. Open stores the gold before
 * asking PanelManager for the panel. Awake reads that gold and the bMovieRevive flag from
 * BattleLogic to pick the labels and the button's mode, which it keeps in bmovieStart. okClick,
 * Close and AdAward each open ChangeDayEffectUI and close this panel after 0.3 s, and the ok and
 * award paths also open BattleUI and close the login and main panels.
 */
using UnityEngine;

public class BattleEndUI : UILogicBase
{
    private static BattleEndUI _instance;

    /// <summary>
    /// Gold earned in the battle just ended; Open sets it and Awake shows it as this round's score.
    /// </summary>
    private int getGold;
    /// <summary>
    /// True when the ok button should request a movie instead of restarting; Awake chooses it from
    /// bMovieRevive.
    /// </summary>
    private bool bmovieStart = false;

    /// <summary>
    /// Created on first access; every later Open reuses the same object.
    /// </summary>
    public static BattleEndUI Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance  = new BattleEndUI();
            }
            return _instance;
        }
    }

    public void Open(int g)
    {
        // Stored before CreatePanel so Awake can read it when it fills the labels.
        getGold = g;
        PanelManager.Instance.CreatePanel(EUILogicType.BattleEndUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        transform.Find("info/gold").gameObject.GetComponent<UILabel>().text = getGold.ToString();

        StageData stageData = Singleton<GameData>.Instance.GetStageData(Singleton<BattleLogic>.Instance.CurrentStage);
        HeroConfig config = Singleton<DataManager>.Instance.GetHeroConfig(Singleton<BattleLogic>.Instance.CurrentStage);

        // An equal score counts as a new best: with a stored best of 800 and 800 gold the label
        // turns green and shows 800, while a stored best of 1200 against 900 gold stays white and
        // shows 1200.
        int maxscore = stageData.Score;
        if(maxscore <= getGold)
        {
            maxscore = getGold;
            transform.Find("info/score").gameObject.GetComponent<UILabel>().color = Color.green;
            transform.Find("info/score/Label").gameObject.GetComponent<UILabel>().text = config.Name + Language.EnglishTap + Language.GetLanguage(Language.EndTip1);
        }
        else
        {
            transform.Find("info/score/Label").gameObject.GetComponent<UILabel>().text = config.Name + Language.EnglishTap + Language.GetLanguage(Language.zuigaojilu);
            transform.Find("info/score").gameObject.GetComponent<UILabel>().color = Color.white;
        }
        transform.Find("info/score").gameObject.GetComponent<UILabel>().text = maxscore.ToString();
        
        // With no revive flag set, the ok button offers a movie; otherwise the movie icon is
        // hidden and ok starts a new battle, and that path clears the flag again.
        if(Singleton<BattleLogic>.Instance.bMovieRevive == false)
        {
            transform.Find("info/tip").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.EndTip3);
            transform.Find("info/ok/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.EndTip4);
            bmovieStart = true;
            transform.Find("info/ok/Label").localPosition = new Vector3(-34,0,0);
            transform.Find("info/ok/Background").gameObject.GetComponent<UISprite>().spriteName = "PALY";
        }
        else
        {
            transform.Find("info/tip").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.EndTip5);
            bmovieStart = false;
            transform.Find("info/ok/movie").gameObject.SetActive(false);
            transform.Find("info/ok/Label").localPosition = new Vector3(0,0,0);
            transform.Find("info/ok/Background").gameObject.GetComponent<UISprite>().spriteName = "jisuan2";
        }

        mono.AddClick(transform.Find("info/Button").gameObject, Close);
        mono.AddClick(transform.Find("info/ok").gameObject, okClick);   
    }

    private void Close(GameObject go)
    {
        ChangeDayEffectUI.Instance.Open(1);
         
        // After 0.3 s the callback disposes its own timer tick, then closes the panel.
        Singleton<TimerManager>.Instance.Schedule(0.3f, delegate (Timer timer)
             { 
                 Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                 CloseUI();
             }, true);

        TalkingDataManager.GetInstance().TDOnCompleted(Singleton<BattleLogic>.Instance.CurrentStage+"");
    }

    private void okClick(GameObject go)
    {
        if(bmovieStart)
        {
            CyritecInterface.GetInstance().ShowMovie(1);
            TalkingDataManager.GetInstance().TDOnEvent("battleEnd_ShowMovie_request");
        }
        else
        {
            TalkingDataManager.GetInstance().TDOnCompleted(Singleton<BattleLogic>.Instance.CurrentStage+"");
            Singleton<BattleLogic>.Instance.bMovieRevive = false;
            TalkingDataManager.GetInstance().TDOnBegin(Singleton<BattleLogic>.Instance.CurrentStage+"");
            // Integer division rounds the reported score down to a multiple of 100, so 1234
            // becomes 1200.
            int s = getGold/100*100;
            TalkingDataManager.GetInstance().AddEvent("score",s+"");
            TalkingDataManager.GetInstance().TDOnEvent("stagescore_"+Singleton<BattleLogic>.Instance.CurrentStage);
            // close 
            ChangeDayEffectUI.Instance.Open(1);

            // Same delayed close as Close, except that BattleUI opens first and the login and main
            // panels are closed as well.
            Singleton<TimerManager>.Instance.Schedule(0.3f, delegate (Timer timer)
                { 
                    Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                    BattleUI.Instance.Open();
                    CloseUI();
                    LoginUI.Instance.CloseUI();
                    MainUI.Instance.CloseUI();
                }, true);
               
        }
    }

    public void AdAward()
    {
        TalkingDataManager.GetInstance().TDOnEvent("battleEnd_Movie_Award");
        // The flag is set only when this screen offered the movie, so the next end screen takes
        // the branch without a movie offer.
        if(bmovieStart)
        {
            Singleton<BattleLogic>.Instance.bMovieRevive = true;
        }
        // close 
        ChangeDayEffectUI.Instance.Open(1);

        Singleton<TimerManager>.Instance.Schedule(0.3f, delegate (Timer timer)
            { 
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                 BattleUI.Instance.Open();
                CloseUI();
                LoginUI.Instance.CloseUI();
                MainUI.Instance.CloseUI();
            }, true);

       // Appears at once, before the 0.3 s timer opens the battle.
       PopWordUI.Instance.Pop(Language.GetLanguage(Language.fuhuo),Color.green);
    }
}

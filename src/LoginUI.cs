/*
 * Runs the title panel. Awake shows the menu grid, seeds the battle random generator and wires the
 * new-game, continue, skill, chengjiu, settings and book buttons. It also opens MainUI alongside.
 * The first Awake of the singleton loads the save or initialises fresh data and preloads four
 * effects, and later ones save instead. It quits when the application identifier is not one of two
 * expected values, and after a fixed date it shows an update message whose button opens a web
 * page.
 */
using FSG;
using UnityEngine;

public class LoginUI : UILogicBase
{
    private static LoginUI _instance;
    private bool bfirstOpen = true;
    public static LoginUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LoginUI();
            }
            return _instance;
        }
    }

    public void Open()
    {
        PopWordUI.Instance.Open();
        PanelManager.Instance.CreatePanel(EUILogicType.LoginUI);
    }

    int buytimes6;
    int buytimes18;

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);

        transform.Find("Grid").gameObject.SetActive(true);

        // Random.Range with int bounds excludes the upper value, so the seed is 100 to 9999.
        BattleFuncion.SetRandomSeed(Random.Range(100, 10000));
        mono.AddClick(transform.Find("Grid/new").gameObject, NewGame);
        mono.AddClick(transform.Find("Grid/gono").gameObject, GoonGame);

         Singleton<ResourceManager>.Instance.CreateResource(GlobalVariable.HudTextName, null, null, null);

        // bfirstOpen belongs to the single lazily created instance, so this branch runs only on
        // the first Awake.
        if (bfirstOpen)
        {
            if (Singleton<GameData>.Instance.BHaveSave())
            {
                Singleton<GameData>.Instance.Load();
            }
            else
            {
                Singleton<GameData>.Instance.Init();
            }

            bfirstOpen = false;

            Singleton<ResourceManager>.Instance.CreateResource("jinbi_feixing_effectpkg",null,null);
            Singleton<ResourceManager>.Instance.CreateResource("jineng_daji_effectpkg", null, null);
            Singleton<ResourceManager>.Instance.CreateResource("daoguang_effectpkg", null, null);
            Singleton<ResourceManager>.Instance.CreateResource("hongbaoshi_feixing_effectpkg", null, null);
        }
        else
        {
            Singleton<GameData>.Instance.Save();
        }

        mono.AddClick(transform.Find("Grid/skill").gameObject, OpenSkill);
        MainUI.Instance.Open();

        mono.AddClick(transform.Find("Grid/chengjiu").gameObject, OpenChengjiu);

        mono.AddClick(transform.Find("info/setting").gameObject, (obj)=> {
            GameSetUI.Instance.Open();
        });

        // Runs after GameData is loaded or initialised above, so ChengjiuCheck sees the current
        // save.
        Singleton<GameData>.Instance.ChengjiuCheck();

        AudioTools.PlayMusic("logo1_soundpkg", 0.6f, true);

        mono.AddClick(transform.Find("info/book").gameObject, (obj) => {
            GushiUI.Instance.Open();
        });

        transform.Find("info/gm").gameObject.SetActive(false);

        if ("com.pelnotix.random.dungeon" != Application.identifier && "com.pelnotix.random.dungeon.android" != Application.identifier)
        {
            Application.Quit();
        }

        if (System.DateTime.Now.Year >=2021)
        {
            if (System.DateTime.Now.Year > 2021 || System.DateTime.Now.Month >= 2 )
            {
                    MessageBoxUI.Instance.OpenMassageTip("请更新新版本，新版本内容更丰富,不要卸载游戏，不然会丢失存档！", () =>
                    {
                        Application.OpenURL("https://www.taptap.com/app/186395");
                    });
                
            }
        }
    }

    /// <summary>
    /// Index 0 counts into buytimes6 and any other index into buytimes18; the new count goes to the
    /// keychain as a decimal string under the field's own name.
    /// </summary>
    public void AddBuyTimes(int index)
    {
        if (index == 0)
        {
            buytimes6 += 1;
            FSG.iOSKeychain.Keychain.SetValue("buytimes6", buytimes6.ToString());
        }
        else
        {
            buytimes18 += 1;
            FSG.iOSKeychain.Keychain.SetValue("buytimes18", buytimes18.ToString());
        }
    }

    void OpenChengjiu(GameObject obj)
    {
        ChengjiuUI.Instance.Open();
    }

    void OpenSkill(GameObject obj)
    {
        SkillInfoUI.Instance.Open();
    }

    void NewGame(GameObject obj)
    {
        startGame();
    }
    /// <summary>
    /// GoonGame opens HeroInfoUI, while NewGame goes through startGame.
    /// </summary>
    void GoonGame(GameObject obj)
    {
        HeroInfoUI.Instance.Open();
    }

    /// <summary>
    /// Starts a 0.6 second transition through ChangeDayEffectUI and opens StageUI from a 0.2 second
    /// timer, which disposes its own tick handler first.
    /// </summary>
    void startGame()
    {
        ChangeDayEffectUI.Instance.Open(0.6f);
        Singleton<TimerManager>.Instance.Schedule(0.2f, (timer) => {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            StageUI.Instance.Open();
        });
    }
}

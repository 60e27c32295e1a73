// 界面类型：名字就是界面类名，也是界面资源名 <名字>_uipkg。
public enum EUILogicType
{
    /// <summary>
    /// Each panel's Open passes its own member to PanelManager.CreatePanel; MainUI.Open uses
    /// MainUI.
    /// </summary>
    LoginUI,
    MainUI,
    PopWordUI,
    MessageBoxUI,
    ChangeDayEffectUI,
    StageUI,
    HeroInfoUI,
    SkillInfoUI,
    ChengjiuUI,
    GushiUI,
    GameSetUI,
    GoldMovieUI,
    BuyGoldUI,
    BattleUI,
    BattleEndUI,
    CardInfoUI,
    TeachUI
}

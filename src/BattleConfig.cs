// 战斗和养成的常量
public class BattleConfig
{
    // 卡牌死亡时缩小动画的时长（秒）
    public const float DieCardScaleEffectTime = 0.3f;

    /// <summary>
    /// Keys for GameEventMgr; MainUI listens on GoldChange_event to repaint the gold count.
    /// </summary>
    public const string GoldChange_event = "GoldChange_event";
    public const string Equip_change_event = "Equip_change_event";

    /// <summary>
    /// heroLevelUpGold has heroMaxLevel + 1 entries, so a level-3 hero reads index 3 and needs 600.
    /// </summary>
    public const int heroMaxLevel = 10;
    // 按当前等级取升级所需金币；满级那一格是 0（满级时点升级只提示已满级）
    public static int[] heroLevelUpGold = { 0, 200, 400, 600, 900, 1200, 1600, 2000, 2500, 3000, 0 };
    // 按技能当前等级取升级所需金币，技能最高 5 级
    public static int[] SkillLevelUpGold = { 0, 300, 600, 1000, 1500, 0 };
}

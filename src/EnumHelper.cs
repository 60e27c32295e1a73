/*
 * Gathers the game's shared enums and one struct: asset request and load codes, unit life states,
 * logic steps, ad requests, and many battle, card, monster, skill, buff and UI categories. Most
 * enums count up from zero, a few pin their first member to -1 or 1, and EAiState uses single-bit
 * values. In EAssetType, EUseAssetType, ELoadStatus, ELifeState, EQualityType, ETXT_NAME and
 * EUnitType, the closing Max equals the number of members before it, so it can size an array
 * indexed by the enum.
 */
using System;

//面向资产请求的几种支持类型
public enum EAssetType
{
    Txt,
    Lua,
    UI,
    Music,
    Sound,
    Effect,
    Model,              //的model，meshAsset,可用来传入特殊资源
    Animation,
    Scene,
    Icon,
    /// <summary>
    /// AssetDataEnd, value 10, splits the list: Txt through Icon take 0 to 9 below it and Version
    /// through Atlas take 11 to 16 above it, so comparing against it tells the two groups apart.
    /// </summary>
    AssetDataEnd,
	
    Version,
    Texture,
    Movie,
    Font,
    Other,
    Atlas,
    Max
}

public enum EUseAssetType
{
    File,
    Memory,
    WWW,
    Max
}

public enum EAssetCode
{
    Scuess,
    Error
}

//游戏异步资源加载状态
public enum ELoadStatus
{
    Start,
    Finish,
    Delete,
    Error,
    Max
}

public enum ELifeState      //Unit life flow control 
{
    None,                   //无状态
    Idle,                   //待机
    Move,                   //行走
    Attack,                 //攻击
    Attacked,               //被攻击
    Die,                    //死亡
    Disapper,               //尸体消失
    Born,                   //出生
    Abnormal,               //异常状态
    Max,                    //总数
};

public enum eLogicStep
{
    /// <summary>
    /// Logic_Null is -1, so the real steps take 0, 1 and 2, and Logic_Max comes out as 3, their
    /// count.
    /// </summary>
    Logic_Null = -1,
    Logic_Login = 0,
    Logic_Main,
    Logic_Battle,
    Logic_Max
}

public enum AdType
{
    Null,
    ShowBanner,
    CloseBanner,
    ShowNativeBanner,
    CloseNativeBanner,
    ShowInterstitialAd,
    ShowReward,
    ShowFullScreenVideo,
    ShowNativeInterstitialAd,
    ShowSplashAd
}

/// <summary>
/// As a struct it is copied on assignment, and a default DamageResult holds Type Normal and Damage
/// 0.
/// </summary>
public struct DamageResult
{
    public EDamageType Type;
    public int Damage;
}

public enum EDamageType
{
    Normal,
    Miss,
    Crit
}

public enum EAiState
{
    /// <summary>
    /// Non-zero values are single bits (1, 2, 4), so an OR such as poison | cure gives 5 with each
    /// part still testable; without [Flags], ToString prints such a combination as the number.
    /// </summary>
    AState_noraml = 0,
    AState_poison = 1,
    AState_huo = 2,
    AState_cure = 4
}

public enum EAttID
{
    EAID_Null,
    EAID_Atk1,
    EAID_Atk2,
    EAID_Atk3,
    EAID_Atk4,
    EAID_MaxHP,
    EAID_Defense,
    EAID_Speed,
    EAID_AllAtt
}

public enum EBattleSkillType
{
    /// <summary>
    /// Numbering starts at 1, so a default zero value names no member; EBSkillType_AddGold ends the
    /// list at 9.
    /// </summary>
    EBSkillType_addHp = 1,
    EBSkillType_decmonsterHp,
    EBSkillType_addWeaponPower,
    EBSkillType_DecSkillCD,
    EBSkillType_AddGoodItem,
    EBSkillType_yaoshuiBaozhao,
    EBSkillType_AddWeapon,
    EBSkillType_AddWeapon2,
    EBSkillType_AddGold
}

public enum EBattleState
{
    EBattle_null,
    EBattle_choice,
    EBattle_choice_effect,
    EBattle_card_check,
    EBattle_Box_open,
    EBattle_end,
    EBattle_card_round_check,
    EBattle_penhuoqi_effect_check,
    EBattle_Xipai
}

public enum EBloodBarType
{
    Enemy,
    EnemyBoss,
    Friend,
    ControlHero
}

public enum EBuffCheckType
{
    EBCT_Null,
    EBCT_Attack,
    EBCT_Defense
}

public enum EBuffType
{
    EBuffType_Null,
    BuffType_Attribute,
    BuffType_UpdateChangeAttribute,
    BuffType_SuckBlood,
    BuffType_FirstKill,
    BuffType_LevelAddDamage,
    BuffType_AttackAddBuff,
    BuffType_DamageReduce,
    BuffType_GoldSteal,
    BuffType_KillEnemyAddHP
}

public enum EBufferTargetType
{
    EBTT_Null,
    EBTT_Self,
    EBTT_Enemy
}

public enum ECardType
{
    ECard_null,
    ECard_monster,
    ECard_goodBox,
    ECard_badBox,
    ECard_cure_addHP,
    ECard_poison_decHP,
    ECard_gold,
    ECard_weapon,
    ECard_jianci,
    ECard_penhuo,
    ECard_xianjing,
    ECard_zhadan,
    ECard_hongbaoshi,
    ECard_zhayao,
    ECard_xipai,
    ECard_chuansongmen,
    ECard_jufeng,
    ECard_Jinkuang,
    ECard_Skill
}

public enum ECastTargetType
{
    ECTT_Null,
    ECTT_Self,
    ECTT_SingleEnemy,
    ECTT_SingleFriend
}

public enum ECastType
{
    ECast_Normal,
    ECast_Active,
    ECast_Passive
}

public enum EChengjiuType
{
    Echengjiu_killmonster,
    Echengjiu_unlockStage,
    Echengjiu_30hongbaoshi,
    Echengjiu_unlockAllHero,
    Echengjiu_use100cardskill,
    Echengjiu_openbox,
    Echengjiu_unlockallskill,
    Echengjiu_have30000gold,
    Echengjiu_higtstore9000
}

public enum EFaceType
{
    /// <summary>
    /// With values 0 to 3, opposite facings sit two apart: (value + 2) % 4 maps EFace_right 0 to
    /// EFace_left 2 and EFace_down 1 to EFace_up 3.
    /// </summary>
    EFace_right,
    EFace_down,
    EFace_left,
    EFace_up
}

public enum EHeroHeadTextLevel
{
    HP,
    Miss,
    Gold
}

public enum ELoigc_Event
{
    Camera_HitClick,
    Camera_HitTarget,
    Camera_HitTrigger,
    Camera_HitMove,
    Camera_Double
}

public enum EMonsterType
{
    EMType_normal,
    EMType_big,
    EMType_addselfHp,
    EMType_addotherHp,
    EMType_kill_poison,
    EMType_bighp_poison,
    EMType_callnormal,
    EMType_steal_gold,
    EMType_pahuo,
    EMType_bingyuansu,
    EMType_huoyuansu,
    EMType_Dun,
    EMType_random_pos,
    EMType_zhizhu,
    EMType_die_boolm,
    EMType_die_cureHP,
    EMType_fenghuang,
    EMType_fenghuangdan
}

public enum EOutType
{
    /// <summary>
    /// Starting at 1 makes each member's value match the digit in its name; zero names no member.
    /// </summary>
    EOut_1 = 1,
    EOut_2,
    EOut_3
}

public enum EQualityType
{
    /// <summary>
    /// Green 1 through Red 5 lie strictly between EQuality_None 0 and EQuality_Max 6, so a real
    /// quality q satisfies None &lt; q &lt; Max.
    /// </summary>
    EQuality_None,
    EQuality_Green,
    EQuality_Blue,
    EQuality_Purple,
    EQuality_Orange,
    EQuality_Red,
    EQuality_Max
}

public enum ESkillRangeTarget
{
    ESkillRangeTarget_Self,
    ESkillRangeTarget_Target
}

public enum ESkillRangeType
{
    /// <summary>
    /// Because EBRT_Null is -1, a default zero value is EBRT_Single, not EBRT_Null.
    /// </summary>
    EBRT_Null = -1,
    EBRT_Single = 0,
    EBRT_All
}

public enum ESkillType
{
    ESkillType_Null,
    ESkillType_TriggerSkill,
    ESkillType_TriggerBuff,
    ESkillType_Damage,
    ESkillType_Heal,
    ESkillType_SummonBuffer,
    ESkillType_SummonMonster
}

public enum ETXT_NAME
{
    HeroConfig,
    LanguageConfig,
    SceneConfig,
    Max
}

internal enum EUIMoveType
{
    UIMoveType_none,
    UIMoveType_left,
    UIMoveType_right,
    UIMoveType_down
}

public enum EUnitType
{
    Hero,
    Monster,
    Obstance,
    Bomb,
    Torwer,
    House,
    Door,
    Player,
    Npc,
    Box,
    LandMine,
    Mine,
    GoldMonster,
    Max
}

public enum EUnlockType
{
    /// <summary>
    /// Starts at 1, so EUnlockType_chengjiu is 2 and a zero value matches neither member.
    /// </summary>
    EUnlockType_normal = 1,
    EUnlockType_chengjiu
}

public enum EWeaponType
{
    EWeaponType_jian_normal,
    EWeaponType_magic_red,
    EWeaponType_magic_blue,
    EWeaponType_magic_posion,
    EWeaponType_hongbaoshi,
    EWeaponType_jian_xixue,
    EWeaponType_jian_du,
    EWeaponType_jian_huo,
    EWeaponType_jian_bing,
    EWeaponType_gongjian,
    EWeaponType_dunpai
}

public enum Gender
{
    UNKNOW,
    MALE,
    FEMALE
}

public enum HeadTextColorType
{
    AddHp,
    AddRage,
    DecHp,
    DecRage,
    Miss,
    DeBuff,
    IncBuff,
    Gold
}

public enum ShakeCameraType
{
    WorldXYZ,
    RoleFront,
    RoleUpDown,
    RoleRandom,
    FaceToRole
}

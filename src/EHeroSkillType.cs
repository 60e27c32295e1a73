/// <summary>
/// Hero kinds; HeroConfig rows of heroes carry one of these values in Skill_type.
/// </summary>
public enum EHeroSkillType
{
    EHSkill_normal,
    EHSkill_xixuegui,
    EHSkill_Cike,
    EHSkill_Daozei,
    EHSkill_lieren,
    EHSkill_fangshi,
    EHSkill_penghuo,
    EHSkill_GoldDouble,
    EHSkill_jianci,
    EHSkill_TieJiang,
    EHSkill_baozha_jianshe
}

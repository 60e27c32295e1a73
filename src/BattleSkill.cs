using UnityEngine;

/// <summary>
/// One icon of the selected battle skills. Gold and gems count its cooldown down; tapped when
/// ready while the battle waits for a choice, it casts and refills.
/// </summary>
public class BattleSkill
{
    public EBattleSkillType SkillType;
    public int power;
    public int CD;
    public GameObject obj;

    private int maxCD;

    public BattleSkill(int skillId, GameObject item)
    {
        obj = item;
        HeroConfig config = Singleton<DataManager>.Instance.GetSkillConfig(skillId);
        int level = GameData.Instance.GetSkillData(skillId).Level;
        SkillType = (EBattleSkillType)config.Skill_type;
        // As SkillInfoUI shows them: each level above 1 adds one power and takes one energy.
        power = config.Att_value[0] + (level - 1);
        maxCD = config.Att_value[1] - (level - 1) - Singleton<BattleLogic>.Instance.heroSkillCDDecNum;
        // The cooldown skill works by being selected; it has no cooldown of its own.
        if (maxCD < 0 || SkillType == EBattleSkillType.EBSkillType_DecSkillCD)
        {
            maxCD = 0;
        }
        BattleUI.Instance.mono.SetUITexture(obj.transform.Find("Texture").GetComponent<UITexture>(), config.Icon);
        BattleUI.Instance.mono.AddClick(obj, Click);
        Reinit();
    }

    public void DecCD(int num)
    {
        if (CD == 0) return;
        CD -= num;
        if (CD < 0) CD = 0;
        ShowCD();
    }

    public void Reinit()
    {
        CD = maxCD;
        ShowCD();
    }

    public void ClearEffect()
    {
        GlobalFunction.ClearChild(obj.transform.Find("effect"));
    }

    private void ShowCD()
    {
        obj.transform.Find("cd").GetComponent<UILabel>().text = CD > 0 ? CD.ToString() : string.Empty;
        obj.transform.Find("Texture").GetComponent<UITexture>().color = CD > 0 ? Color.gray : Color.white;
        if (CD == 0 && SkillType != EBattleSkillType.EBSkillType_DecSkillCD)
        {
            BattleFuncion.ShowEffect("jineng_keyong_effectpkg", obj.transform.Find("effect"), Vector3.zero, Vector3.zero, false, -1);
        }
    }

    private void Click(GameObject go)
    {
        BattleLogic logic = Singleton<BattleLogic>.Instance;
        if (CD > 0 || logic.battleState != EBattleState.EBattle_choice) return;

        switch (SkillType)
        {
            case EBattleSkillType.EBSkillType_addHp:
                logic.AddHeroHp(power);
                BattleFuncion.ShowEffect("huixue_yici_effectpkg", logic.hero.heroobj.transform, Vector3.zero, Vector3.zero, false, 1);
                break;
            case EBattleSkillType.EBSkillType_decmonsterHp:
                logic.DecAllMonsterHP(this);
                break;
            case EBattleSkillType.EBSkillType_addWeaponPower:
                logic.hero.AddWeaponAtt(power);
                break;
            case EBattleSkillType.EBSkillType_AddGoodItem:
                logic.AddGoodItemAtt(power);
                break;
            case EBattleSkillType.EBSkillType_AddWeapon:
            case EBattleSkillType.EBSkillType_AddWeapon2:
                Weapon w = new Weapon(SkillType == EBattleSkillType.EBSkillType_AddWeapon ? 400 : 401);
                w.Att = power;
                logic.AddHeroWeapon(w);
                break;
            case EBattleSkillType.EBSkillType_AddGold:
                logic.ADDGold(power);
                break;
            default:
                // Passive: the cooldown skill and the potion burst (a long press on a potion).
                return;
        }
        ClearEffect();
        Reinit();
        // The board check follows, as after a skill card.
        logic.battleState = EBattleState.EBattle_choice_effect;
    }
}

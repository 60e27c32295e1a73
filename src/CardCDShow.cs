/*
 * Defines two countdown bomb cards, Zhadan and Zhayao, along with save records for skills, stages
 * and heroes, plus an empty ScriptableObject. Each bomb card takes a random attack value and a
 * five-round CD shown as dots. It also takes its name, text and icon from a fixed hero config. The
 * battle calls RoundEffect every round, and it hands the card to BattleLogic when the count runs
 * out. The data classes write and read fixed sequences of Int32 values with BinaryWriter and
 * BinaryReader.
 */
using UnityEngine;




public class Zhadan : CardBase   
{
    public Zhadan(int _pos)
        : base(ECardType.ECard_zhadan,_pos)
    {
        // Attack comes from BattleFuncion.GetRandom(5, 10); the card shows attack in place of HP.
        Att = BattleFuncion.GetRandom(5, 10);
        cardobj.transform.Find("info/att").gameObject.GetComponent<UILabel>().text = Att.ToString();
        cardobj.transform.Find("info/att").gameObject.SetActive(true);
        cardobj.transform.Find("info/hp").gameObject.SetActive(false);
        // Five rounds until detonation, drawn as five dots.
        CD = 5;
        setCDLabel();
        HeroConfig heroconfig= Singleton<DataManager>.Instance.GetHeroConfig(509);
        CardName = Language.GetLanguage(heroconfig.Name);
        cardobj.transform.Find("info/name").gameObject.GetComponent<UILabel>().text = CardName;
        CardDesc = Language.GetLanguage(heroconfig.Desc);
        modelTexture = heroconfig.Icon;
        SetTexture();
    }
    /// <summary>
    /// Builds one dot per remaining CD, so CD 3 shows "..." and CD 0 or less shows an empty label.
    /// </summary>
    private void setCDLabel()
    {
        string str = string.Empty;
        for (int i = 0; i < CD; i++)
        {
            str += ".";
        }
        cardobj.transform.Find("info/cd").gameObject.GetComponent<UILabel>().text = str;
    }
    public override bool RoundEffect()
    {
        // A card whose attack is zero or less stops counting and reports false to the caller.
        if (Att <= 0)
        {
            return false;
        }

        // Decrement comes before the check, so starting from 5 the fifth call reaches 0 and
        // triggers ZhaDanCheck and the explosion. After that, each call with Att still positive
        // keeps CD at or below zero and triggers again.
        CD--;
        setCDLabel();
        if (CD <= 0)
        {
            Singleton<BattleLogic>.Instance.ZhaDanCheck(this);
            BattleFuncion.ShowEffect("baozha_si_effectpkg", Singleton<BattleLogic>.Instance.EffectParent, cardobj.transform.localPosition, Vector3.zero, false, 1);
        }
        return true;
    }
}

/// <summary>
/// Same countdown as Zhadan, but it uses hero config 513, ZhaYaoCheck and its own explosion effect.
/// </summary>
public class Zhayao : CardBase
{
    public Zhayao(int _pos)
        : base(ECardType.ECard_zhayao,_pos)
    {
        Att = BattleFuncion.GetRandom(5, 10);
        cardobj.transform.Find("info/att").gameObject.GetComponent<UILabel>().text = Att.ToString();
        cardobj.transform.Find("info/att").gameObject.SetActive(true);
        cardobj.transform.Find("info/hp").gameObject.SetActive(false);
        CD = 5;
        setCDLabel();
        HeroConfig heroconfig = Singleton<DataManager>.Instance.GetHeroConfig(513);
        CardName = Language.GetLanguage(heroconfig.Name);
        cardobj.transform.Find("info/name").gameObject.GetComponent<UILabel>().text = CardName;
        CardDesc = Language.GetLanguage(heroconfig.Desc);
        modelTexture = heroconfig.Icon;
        SetTexture();
    }
    private void setCDLabel()
    {
        string str = string.Empty;
        for (int i = 0; i < CD; i++)
        {
            str += ".";
        }
        cardobj.transform.Find("info/cd").gameObject.GetComponent<UILabel>().text = str;
    }
    public override bool RoundEffect()
    {
        if (Att <= 0)
        {
            return false;
        }

        CD--;
        setCDLabel();
        if (CD <= 0)
        {
            Singleton<BattleLogic>.Instance.ZhaYaoCheck(this);
            BattleFuncion.ShowEffect("baozha_san_effectpkg", Singleton<BattleLogic>.Instance.EffectParent, cardobj.transform.localPosition, Vector3.zero, false, 1);
        }
        return true;
    }
}

/// <summary>
/// 技能数据
/// </summary>
public class SkillData
{
    public int ID;
    public int Level;
    public SkillData(int id, int le)
    {
        ID = id;
        Level = le;
    }
    public SkillData()
    {
    }

    /// <summary>
    /// Writes ID then Level as two Int32 values; Load must read them back in the same order.
    /// </summary>
    public void Save(System.IO.BinaryWriter w)
    {
        w.Write(ID);
        w.Write(Level);
    }

    public void Load(System.IO.BinaryReader r)
    {
        ID = r.ReadInt32();
        Level = r.ReadInt32();
    }
}

/// <summary>
/// 关卡数据
/// </summary>
public class StageData
{
    public int ID;
    public int Score;
    public StageData(int id,int le)
    {
        ID = id;
        Score = le;
    }
    public StageData()
    {
    }

    /// <summary>
    /// Same two-Int32 layout as SkillData, with Score in the second slot.
    /// </summary>
    public void Save(System.IO.BinaryWriter w)
    {
        w.Write(ID);
        w.Write(Score);
    }

    public void Load(System.IO.BinaryReader r)
    {
        ID = r.ReadInt32();
        Score = r.ReadInt32();
    }
}

/// <summary>
/// 英雄数据
/// </summary>
public class HeroData
{
    public int ID;

    public int Level;
    public int Score;

    /// <summary>
    /// Fixed at 100 here; GetMaxHp derives its value from the hero config instead.
    /// </summary>
    public int MaxHp=100;

    public EHeroSkillType SkillType;
    
    private HeroConfig hconfig;
    /// <summary>
    /// New heroes start at level 1, and their config and skill type are loaded at once.
    /// </summary>
    public HeroData(int id)
    {
        ID = id;
        Level = 1;
        init();
    }
    /// <summary>
    /// Leaves hconfig unset until Load runs init, so GetMaxHp needs Load first.
    /// </summary>
    public HeroData()
    {
    }
    private void init()
    {
        hconfig = Singleton<DataManager>.Instance.GetHeroConfig(ID);
        SkillType = (EHeroSkillType)hconfig.Skill_type;
    }
    public int GetMaxHp()
    {
        // Base value plus growth per level: with Att_value[0] = 100, Level_att[0] = 10 and Level
        // 3, the result is 100 + 10 × 2 = 120.
        return hconfig.Att_value[0] + hconfig.Level_att[0] * (Level - 1);
    }

    /// <summary>
    /// Keeps only the best score, so a lower new score is ignored.
    /// </summary>
    public void SetScore(int news)
    {
        if (Score < news)
        {
            Score = news;
        }
    }
    /// <summary>
    /// Only ID, Level and Score are stored; SkillType and hconfig are rebuilt from the config on
    /// Load.
    /// </summary>
    public void Save(System.IO.BinaryWriter w)
    {
        w.Write(ID);
        w.Write(Level);
        w.Write(Score);
    }

    public void Load(System.IO.BinaryReader r)
    {
        ID = r.ReadInt32();
        Level = r.ReadInt32();
        Score = r.ReadInt32();
        // Runs after ID is read, so the config lookup matches the stored hero.
        init();
    }


}

/// <summary>
/// A ScriptableObject with no fields, only an empty constructor.
/// </summary>
public class KeychainPluginPath : ScriptableObject
{
    public KeychainPluginPath()
    {
    }

}

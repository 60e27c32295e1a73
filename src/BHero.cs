using System.Collections;
using UnityEngine;

/// <summary>
/// The hero below the board: HP from the battle hero's level, the held weapon and its power
/// (Att 0 means unarmed), poison, and the hero kind's round effect.
/// </summary>
public class BHero
{
    public GameObject heroobj;
    public int HP;
    public int MaxHp;
    public int Att = 0;
    public Weapon weapon;
    public string weaponmodel = string.Empty;

    private HeroData heroData;
    private bool bZhongdu = false;

    public BHero(GameObject _heroobj)
    {
        heroobj = _heroobj;
        heroData = GameData.Instance.GetHeroData(GameData.Instance.BattleHeroID);
        MaxHp = heroData.GetMaxHp();
        HP = MaxHp;
        HeroConfig config = Singleton<DataManager>.Instance.GetHeroConfig(heroData.ID);
        BattleUI.Instance.mono.SetUITexture(heroobj.transform.Find("info/Texture").GetComponent<UITexture>(), config.Icon);
        // Starts under slot 3, below the bottom row.
        heroobj.transform.localPosition = new Vector3(Singleton<BattleLogic>.Instance.GetCardPosition(3).x, -200, 0);
        RefreshInfo();
    }

    /// <summary>
    /// Walks under the given bottom slot.
    /// </summary>
    public void MoveTo(int pos)
    {
        Hashtable hashtable = new Hashtable();
        hashtable.Add("easeType", iTween.EaseType.easeInOutQuad);
        hashtable.Add("time", 0.2f);
        hashtable.Add("position", new Vector3(Singleton<BattleLogic>.Instance.GetCardPosition(pos).x, heroobj.transform.localPosition.y, 0));
        hashtable.Add("islocal", true);
        iTween.MoveTo(heroobj, hashtable);
    }

    public void RefreshInfo()
    {
        heroobj.transform.Find("info/hp").GetComponent<UILabel>().text = HP + "/" + MaxHp;
        heroobj.transform.Find("info/att").GetComponent<UILabel>().text = Att.ToString();
        GameObject w = heroobj.transform.Find("info/weapon").gameObject;
        w.SetActive(Att > 0);
        if (Att > 0)
        {
            BattleUI.Instance.mono.SetUITexture(w.GetComponent<UITexture>(), weaponmodel);
        }
    }

    /// <summary>
    /// Heals or hurts; HP stays between 0 and MaxHp.
    /// </summary>
    public void ChangeHp(int num)
    {
        HP += num;
        if (HP > MaxHp) HP = MaxHp;
        if (HP < 0) HP = 0;
        RefreshInfo();
    }

    public void ChangeZhongdu()
    {
        if (bZhongdu) return;
        bZhongdu = true;
        BattleFuncion.ShowEffect("zhongdu_chixu_effectpkg", heroobj.transform.Find("effect"), Vector3.zero, Vector3.zero, false, -1);
    }

    public void ChangeStateNormal()
    {
        bZhongdu = false;
        GlobalFunction.ClearChild(heroobj.transform.Find("effect"));
    }

    public void AddWeaponAtt(int num)
    {
        if (weapon == null) return;
        Att += num;
        RefreshInfo();
    }

    public void DecWeaponAtt(int num)
    {
        Att -= num;
        if (Att < 0) Att = 0;
        RefreshInfo();
    }

    /// <summary>
    /// Takes the weapon with its current power; null empties the hand. The weapon card's own Att
    /// is left as it is.
    /// </summary>
    public void ShowWeapon(Weapon w)
    {
        weapon = w;
        if (w == null)
        {
            Att = 0;
            weaponmodel = string.Empty;
        }
        else
        {
            Att = w.Att;
            weaponmodel = w.modelTexture;
        }
        RefreshInfo();
    }

    /// <summary>
    /// A weaker weapon was refused: the power held pops.
    /// </summary>
    public void ShowAttEffect()
    {
        TweenScale ts = heroobj.transform.Find("info/att").GetComponent<TweenScale>();
        ts.from = new Vector3(1.5f, 1.5f, 1);
        ts.to = Vector3.one;
        ts.duration = 0.3f;
        ts.ResetToBeginning();
        ts.PlayForward();
    }

    /// <summary>
    /// Once a round: poison takes 1 HP (never the last), a jianci hero strikes the bottom row.
    /// Returns whether anything happened.
    /// </summary>
    public bool RoundEffect()
    {
        bool isDo = false;
        if (bZhongdu && HP > 0)
        {
            Singleton<BattleLogic>.Instance.DecHeroHp(1, true);
            BattleFuncion.ShowEffect("zhongdu_yici_effectpkg", heroobj.transform, Vector3.zero, Vector3.zero, false, 1);
            isDo = true;
        }
        if (heroData.SkillType == EHeroSkillType.EHSkill_jianci)
        {
            Singleton<BattleLogic>.Instance.JingjiKuangbao();
            isDo = true;
        }
        return isDo;
    }
}

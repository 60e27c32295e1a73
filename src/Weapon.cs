/*
 * Defines weapon cards and the inventory buttons that carry them. A Weapon reads its type, icon,
 * name and description from the hero config for its ID and picks a hit effect by type.
 * ShowAttackEffect plays that effect on the target, except for gongjian, which flies a projectile
 * from the hero to the target and bursts on it. WeaponItem shows a Weapon's Att and icon as a
 * clickable object that asks BattleLogic to switch to that weapon.
 */
using UnityEngine;

public class Weapon : CardBase
{
    int ID;
    CardBase attackmonster;
    public EWeaponType WeaponType = EWeaponType.EWeaponType_magic_red;
    string effectstr = "daoguang_effectpkg";
    /// <summary>
    /// Grid constructor: sets a random visible Att at a position, then runs the config-driven
    /// setup.
    /// </summary>
    public Weapon(int id, int _pos) : base(ECardType.ECard_weapon, _pos)
    {
        Att = BattleFuncion.GetRandom(5, 10);
        cardobj.transform.Find("info/att").gameObject.GetComponent<UILabel>().text = Att.ToString();
        cardobj.transform.Find("info/att").gameObject.SetActive(true);
        cardobj.transform.Find("info/hp").gameObject.SetActive(false);
        ID = id;
        InitModel();

    }

    /// <summary>
    /// Builds a weapon from config alone (id defaults to 400) and sets no position or Att here;
    /// InitModel skips the card object when cardobj is null.
    /// </summary>
    public Weapon(int id=400)
    {
        ID = id;
        cardType = ECardType.ECard_weapon;
        InitModel();
    }

    public void InitModel()
    {
        var herocfg = Singleton<DataManager>.Instance.GetHeroConfig(ID);

        modelTexture = herocfg.Icon;
        // Skill_type is cast to EWeaponType. Types with no branch below, such as gongjian, keep
        // the current effectstr, which starts as daoguang_effectpkg.
        WeaponType = (EWeaponType)herocfg.Skill_type;
        if (cardobj != null)
        {
            SetTexture();
        }


        if (WeaponType ==  EWeaponType.EWeaponType_jian_normal)
        {
            effectstr = "daoguang_bai_effectpkg";
        }
        else if (WeaponType == EWeaponType.EWeaponType_magic_red)
        {
            effectstr = "hong_daji_effectpkg";
        }
        else if (WeaponType == EWeaponType.EWeaponType_magic_posion)
        {
            effectstr = "lv_daji_effectpkg";
        }
        else if (WeaponType == EWeaponType.EWeaponType_magic_blue)
        {
            effectstr = "lan_daji_effectpkg";
        }
        else if (WeaponType == EWeaponType.EWeaponType_jian_huo)
        {
            effectstr = "daoguang_cheng_effectpkg";
        }
        else if (WeaponType == EWeaponType.EWeaponType_jian_du)
        {
            effectstr = "daoguang_lv_effectpkg";
        }
        else if (WeaponType == EWeaponType.EWeaponType_jian_bing)
        {
            effectstr = "daoguang_effectpkg";
        }
        else if (WeaponType == EWeaponType.EWeaponType_jian_xixue)
        {
            effectstr = "daoguang_hong_effectpkg";
        }
        else if (WeaponType == EWeaponType.EWeaponType_hongbaoshi)
        {
            effectstr = "chuizi_daji_effectpkg";
        }
        CardName = herocfg.Name;
        if (cardobj != null)
        {
            cardobj.transform.Find("info/name").gameObject.GetComponent<UILabel>().text = CardName;
        }

        CardDesc = herocfg.Desc;
    }

    public void ShowDie()
    {
        DieEffect();
    }
    public void ShowAttackEffect(CardBase card)
    {
        // Stored so that EffectObjBack, which runs later as a callback, knows the target.
        attackmonster = card;
        if (WeaponType == EWeaponType.EWeaponType_gongjian)
        {
            // EffectObjBack places and sends the projectile. The burst is scheduled 0.05 s before
            // that move ends: 0.15 s against 0.2 s for Pos 5 or less, and 0.2 s against 0.25 s
            // above.
            BattleFuncion.ShowEffect("gongjian_guiji_effectpkg", Singleton<BattleLogic>.Instance.EffectParent, Vector3.zero, Vector3.zero, false, 2, EffectObjBack);

            float deltatime = 0.15f;
            if (attackmonster.Pos > 5)
            {
                deltatime = 0.2f;
            }
            Singleton<TimerManager>.Instance.Schedule(deltatime, delegate (Timer timer)
            {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                BattleFuncion.ShowEffect("gongjian_baozha_effectpkg", Singleton<BattleLogic>.Instance.EffectParent, card.cardobj.transform.localPosition, Vector3.zero, false, 1);
            });
        }
        else
        {
            BattleFuncion.ShowEffect(effectstr, Singleton<BattleLogic>.Instance.EffectParent, card.cardobj.transform.localPosition, Vector3.zero, false, 1);
        }

    }

    private void EffectObjBack(GameObject go)
    {
        // Starts the projectile at the hero and moves it to the target's card, adding a
        // MoveToTarget component on first use.
        go.transform.localPosition = Singleton<BattleLogic>.Instance.hero.heroobj.transform.localPosition;
        MoveToTarget mt = go.GetComponent<MoveToTarget>();
        if (mt == null)
        {
            mt = go.AddComponent<MoveToTarget>();
        }
        float deltatime = 0.25f;
        if (attackmonster.Pos < 6)
        {
            deltatime = 0.2f;
        }
        mt.StartMove(attackmonster.cardobj.transform, deltatime);
    }
}


public class WeaponItem
{
    public GameObject wobj;
    public int Att;
    public Weapon weapon;
    public WeaponItem(Weapon w, GameObject _obj)
    {
        // Att is copied once here, so the label does not follow later changes to the weapon's Att.
        Att = w.Att;
        wobj = _obj;
        weapon = w;
        wobj.transform.Find("Label").gameObject.GetComponent<UILabel>().text = Att.ToString();
        wobj.SetActive(true);
        UITexture texture = wobj.GetComponent<UITexture>();
        // The icon is assigned when the resource finishes loading.
        Singleton<ResourceManager>.Instance.CreateResource(w.modelTexture, delegate (int id, object param)
        {
            texture.mainTexture = Singleton<ResourceManager>.Instance.GetResource(w.modelTexture) as Texture;
        });

        UIEventListener.Get(wobj).onClick = delegate (GameObject o)
        {
            WeaponClick(wobj);
        };

    }

    void WeaponClick(GameObject o)
    {
        Singleton<BattleLogic>.Instance.ChangeWeapon(this);
    }
}

/*
 * Holds the player's lasting progress: gold and diamond balances, owned heroes, stage scores,
 * skill levels, selected skills, the battle hero, the tutorial step, the level and nine
 * achievement counters. Gold and diamonds are stored as the balance minus baseRandom, a random
 * offset drawn in Init, and GetGold and GetDiamond add it back. Init sets up a fresh game, the Add
 * and Set methods update lists and counters, and ChengjiuCheck refreshes the derived counters.
 * Save and Load write and read one binary file in a fixed field order, and the two methods must
 * keep that order identical.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;

public class GameData:Singleton<GameData>
{
    public string PlayerName = "Leader";
    public int Level = 1;

    public int TeachID;
    public int BattleHeroID = 1;

    /// <summary>
    /// Threshold for the achievement counter at the same index; both arrays have nine entries,
    /// matching the fixed loops of 9 in Save and Load.
    /// </summary>
    public int[] ChengjiuLimitNum = new int[]{5000, 5, 30, 10, 100, 5000, 6, 30000, 9000 };
    public int[] Chengjiu = new int[9];

    public List<int> SelectSkillList = new List<int>();
    public List<StageData> StageDataList = new List<StageData>();
    public List<SkillData> SkillDataList = new List<SkillData>();

    List<HeroData> HeroDataList = new List<HeroData>();
    public string FileName = "battledata";

    /// <summary>
    /// Offset for gold and diamond: with baseRandom 500 and a real balance of 0, the field holds
    /// -500.
    /// </summary>
    int baseRandom;
    int gold;
    int diamond;

    public GameData()
    {
    }
    /// <summary>
    /// Adds one per call and stops at 11000.
    /// </summary>
    public void AddKillMonster()
    {
        if (Chengjiu[(int)EChengjiuType.Echengjiu_killmonster] < 11000)
        {
            Chengjiu[(int)EChengjiuType.Echengjiu_killmonster]++;
        }
    }
    /// <summary>
    /// Keeps the largest value passed in and never lowers it.
    /// </summary>
    public void ChengjiuHongbaoshiNum(int num)
    {
        if (Chengjiu[(int)EChengjiuType.Echengjiu_30hongbaoshi] < num)
        {
            Chengjiu[(int)EChengjiuType.Echengjiu_30hongbaoshi] = num;
        }
    }
    /// <summary>
    /// Adds one per call and stops at 10000.
    /// </summary>
    public void AddOpenBox(int num)
    {
        if (Chengjiu[(int)EChengjiuType.Echengjiu_openbox] < 10000)
        {
            Chengjiu[(int)EChengjiuType.Echengjiu_openbox] ++;
        }
    }
    /// <summary>
    /// Keeps the highest score passed in; SetStageStore calls it with every stage score.
    /// </summary>
    public void SetScoreNum(int num)
    {
        if (Chengjiu[(int)EChengjiuType.Echengjiu_higtstore9000] < num)
        {
            Chengjiu[(int)EChengjiuType.Echengjiu_higtstore9000] = num;
        }
    }
    /// <summary>
    /// The stage, hero and skill counters mirror list sizes, and the gold counter holds the largest
    /// gold balance seen, so call this before GetChengjiuNum.
    /// </summary>
    public void ChengjiuCheck()
    {
        Chengjiu[(int)EChengjiuType.Echengjiu_unlockStage] = StageDataList.Count;
        Chengjiu[(int)EChengjiuType.Echengjiu_unlockAllHero] = HeroDataList.Count;
        Chengjiu[(int)EChengjiuType.Echengjiu_unlockallskill] = SkillDataList.Count;

        if (Chengjiu[(int)EChengjiuType.Echengjiu_have30000gold] < GetGold())
        {
            Chengjiu[(int)EChengjiuType.Echengjiu_have30000gold] = GetGold();
        }
    }
    /// <summary>
    /// Adds one per call and stops at 100000.
    /// </summary>
    public void AddChengjiuCardSkill()
    {
        if (Chengjiu[(int)EChengjiuType.Echengjiu_use100cardskill] < 100000)
        {
            Chengjiu[(int)EChengjiuType.Echengjiu_use100cardskill] ++;
        }
    }
    
    /// <summary>
    /// An achievement counts when its counter is at least its threshold, so a counter of 5000
    /// against a limit of 5000 counts and 4999 does not.
    /// </summary>
    public int GetChengjiuNum()
    {
        int num = 0;

        for (int index = 0; index < ChengjiuLimitNum.Length; index++)
            if (ChengjiuLimitNum[index] <= Chengjiu[index])
            {
                num ++;
            }

        return num;
    }

    /// <summary>
    /// Empties only the hero list; stages, skills, counters and balances stay.
    /// </summary>
    public void Clear()
    {
        HeroDataList.Clear();
    }

    public void Init()
    {
        // Setting both fields to -baseRandom makes GetGold and GetDiamond start at 0.
        baseRandom = BattleFuncion.GetRandom(100,10000);
        gold = -baseRandom;
        diamond = -baseRandom;

        BattleHeroID = 1;
        HeroDataList.Clear();
        // After Init, hero 1 is owned and is the selected battle hero.
        AddHero(1);

        TeachID = 0;

        // Stage 301 with score 0 and skill 100 at level 1 are added, and skill 100 becomes the
        // only selected skill.
        StageData stagedata = new StageData(301,0);
        StageDataList.Add(stagedata);

        SkillData skilldata = new SkillData(100,1);
        SkillDataList.Add(skilldata);

        SelectSkillList.Clear();

        // Every achievement counter restarts at zero.
        Chengjiu = new int[9];
        SelectSkillList.Add(100);
    }

    #region gold
    public int GetGold()
    {
        return gold + baseRandom;
    }
    public void AddGold(int num)
    {
        // Listeners get the added amount here, while the other gold and diamond methods send null.
        gold += num;
        Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.GoldChange_event,num);
    }
    public void UseGold(int num)
    {
        gold -= num;
        // The clamp keeps the balance from going below 0: with baseRandom 500, a balance of 100
        // (field -400) minus 300 gives -700, which is clamped to -500, so GetGold returns 0.
        if(gold < -baseRandom)
        {
            gold = -baseRandom;
        }
        Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.GoldChange_event,null);
    }
    #endregion

    #region diamond
    public int GetDiamond()
    {
        return diamond + baseRandom;
    }
    public void AddDiamond(int num)
    {
        diamond += num;
        // Diamond changes raise the same gold change event.
        Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.GoldChange_event,null);
    }
    public void UseDiamond(int num)
    {
        diamond -= num;
        if(diamond < -baseRandom)
        {
            diamond = -baseRandom;
        }
        Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.GoldChange_event,null);
    }
    #endregion

     #region StageData

    /// <summary>
    /// Linear search that returns the first stage with the id, or null when none matches.
    /// </summary>
    public StageData GetStageData(int id)
    {
        for(int i=0;i<StageDataList.Count;i++)
        {
            if(StageDataList[i].ID == id)
            {
                return StageDataList[i];
            }
        }
        return null;
    }

    public void SetStageStore(int ID,int score)
    {
        StageData stage = GetStageData(ID);
        // A missing stage is created with this score, and an existing one keeps the higher of its
        // score and the new one.
        if(stage == null)
        {
            stage = new StageData(ID,score);
            StageDataList.Add(stage);
        }
        if(stage.Score < score)
        {
            stage.Score = score;
        }

        // The score achievement sees every submitted score, even one below the stage's best.
        SetScoreNum(score);
    }
    #endregion

    #region Skill

    public SkillData GetSkillData(int id)
    {
        for(int i=0;i<SkillDataList.Count;i++)
        {
            if(SkillDataList[i].ID == id)
            {
                return SkillDataList[i];
            }
        }
        return null;
    }

    public void SetSkill(int ID,int level)
    {
        SkillData data = GetSkillData(ID);
        if(data == null)
        {
            data = new SkillData(ID,level);
            SkillDataList.Add(data);
        }
        // The level is overwritten, so a lower level replaces a higher one.
        data.Level = level;
    }
    #endregion
    #region Hero
    public void AddHero(int heroid)
    {
        // Duplicates are ignored, so AddHero never adds a second entry for the same id.
        if(BHaveHero(heroid) == false)
        {
            HeroData heroData = new HeroData(heroid);
            HeroDataList.Add(heroData);
        }
    }

    public List<HeroData> GetMyHeros()
    {
        // Returns the list this object holds, so changes callers make to it reach the saved data.
        return HeroDataList;
    }

    public HeroData GetHeroData(int id)
    {
        for(int i=0;i<HeroDataList.Count;i++)
        {
            if(HeroDataList[i].ID == id)
            {
                return HeroDataList[i];
            }
        }
        return null;
    }

    // 玩家是否拥有该id英雄
    public bool BHaveHero(int id)
    {
        for(int i=0;i<HeroDataList.Count;i++)
        {
            if(HeroDataList[i].ID == id)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region save
    public void Save()
    {
        //保存到文件
        string fileFullPath = FilePath.GetDataFilePath(FileName,false);
        using FileStream stream = new FileStream(fileFullPath, FileMode.Create);

        BinaryWriter writer = new BinaryWriter(stream);
        // The offset is written first and gold (and, last, diamonds) as the real amount; Load
        // subtracts the offset again.
        writer.Write(baseRandom);
        writer.Write(GetGold());

        // Each list is written as its count followed by its items, and Load reads them back in the
        // same order.
        writer.Write(HeroDataList.Count);
        for (int i = 0; i < HeroDataList.Count; i++)
            HeroDataList[i].Save(writer);

        writer.Write(StageDataList.Count);
        for (int i = 0; i < StageDataList.Count; i++)
            StageDataList[i].Save(writer);

        writer.Write(SkillDataList.Count);
        for (int i = 0; i < SkillDataList.Count; i++)
            SkillDataList[i].Save(writer);

        writer.Write(SelectSkillList.Count);
        for (int i = 0; i < SelectSkillList.Count; i++)
            writer.Write(SelectSkillList[i]);

        writer.Write(BattleHeroID);

        // Exactly nine counters are written, so Chengjiu must hold at least nine.
        for (int i = 0; i < 9; i++)
            writer.Write(Chengjiu[i]);
        writer.Write(TeachID);

        writer.Write(Level);
        writer.Write(GetDiamond());
        writer.Close();
        stream.Close();
    }

    public bool BHaveSave()
    {
        string fileFullPath = FilePath.GetDataFilePath(FileName,false);
        // Checks only that the file exists, not that it can be read.
        if(FileUtils.FileExists(fileFullPath))
        {
            return true;
        }
        return false;
    }

    //从数据库（本地文件）中load数据
    public void Load()
    {
        string fileFullPath = FilePath.GetDataFilePath(FileName,false);
        using FileStream stream = new FileStream(fileFullPath, FileMode.Open, FileAccess.Read);

        BinaryReader reader = new BinaryReader(stream);
        // Fields are read in the order Save wrote them, and the offset comes first so the balances
        // can be turned back into stored fields.
        baseRandom = reader.ReadInt32();
        gold = reader.ReadInt32() - baseRandom;

        HeroDataList.Clear();
        int count = reader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            HeroData data = new HeroData();
            data.Load(reader);
            HeroDataList.Add(data);
        }

        StageDataList.Clear();
        count = reader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            StageData data = new StageData();
            data.Load(reader);
            StageDataList.Add(data);
        }

        SkillDataList.Clear();
        count = reader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            SkillData data = new SkillData();
            data.Load(reader);
            SkillDataList.Add(data);
        }

        count = reader.ReadInt32();
        SelectSkillList.Clear();
        for (int i = 0; i < count; i++)
        {
            SelectSkillList.Add(reader.ReadInt32());
        }
        BattleHeroID = reader.ReadInt32();

        // The counters are read into the existing array; the derived ones keep their saved values
        // until ChengjiuCheck runs.
        for (int i = 0; i < 9; i++)
            Chengjiu[i] = reader.ReadInt32();   
            
        TeachID = reader.ReadInt32();

        Level = reader.ReadInt32();
        // Saves written before the diamonds were kept end here and load with none.
        diamond = (stream.Position < stream.Length ? reader.ReadInt32() : 0) - baseRandom;
        reader.Close();
        stream.Close();
    }
    #endregion
}

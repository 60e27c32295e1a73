/*
 * Loads tab-separated tables from Resources into typed objects and lookup maps. Load reads the
 * HeroConfig rows, splits them into hero, skill and stage lists by Id range, and indexes every row
 * by Id. It then maps SceneConfig rows by Id and builds LanguageConfig by hand, because its column
 * count depends on how many languages the header lists. Load must run before any getter. Calling
 * it again rebuilds everything, and the getters hand out the stored lists themselves.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// 配置：英雄 1-99，战斗技能 100-299，关卡 300-399，武器 400-499，卡牌 500-599（卡牌技能 516-520），怪物 600-699
public class HeroConfig
{
    /// <summary>
    /// ReadConfigs matches field names to header cells by reflection, so a field renamed here
    /// leaves its column unread without error.
    /// </summary>
    public int Id;
    public string Name;
    public string Desc;
    public string Icon;
    public int Skill_type;
    /// <summary>
    /// For battle skills, BattleSkill reads Att_value[0] as base power and Att_value[1] as base
    /// cooldown.
    /// </summary>
    public List<int> Att_value;
    public List<int> Level_att;
    public int Locktype;
    public int Lockvalue;
    public int Lockvalue1;
    public string Lockdesc;
    public int Max_level;
    public int Name_lan_id;
    public int Desc_lan_id;
    public int Lockdesc_lan_id;
}

// 每关的卡牌和怪物权重，id 1 是默认
public class SceneConfig
{
    public int Id;
    public List<int> Other_ids;
    public List<int> Other_pct;
    public List<int> Other_min;
    public List<int> Other_max;
    public List<int> Monster_ids;
    public List<int> Monster_pct;
    public List<int> Monster_num_max;
    public List<int> Monsteratt_min;
    public List<int> Monsteratt_max;
    public int Monster_totle_pct;
}

// 一条文字，Lang 按 Language.lt 的顺序每种语言一列
public class LanguageConfig
{
    public int Id;
    /// <summary>
    /// Load adds one entry per header column after Id and pads short rows with empty strings. This
    /// keeps every row's list the same length, so Lang[type - 1] stays in range.
    /// </summary>
    public List<string> Lang = new List<string>();
}

public class LanguageConfigTable
{
    public List<LanguageConfig> Data = new List<LanguageConfig>();
}

// 读 Resources 里的表：Tab 分列，第一行是字段名，# 开头的行是注释，列表字段各项用 | 分隔
public class DataManager : Singleton<DataManager>
{
    private List<HeroConfig> allList = new List<HeroConfig>();
    private List<HeroConfig> heroList = new List<HeroConfig>();
    private List<HeroConfig> skillList = new List<HeroConfig>();
    private List<HeroConfig> stageList = new List<HeroConfig>();
    private Dictionary<int, HeroConfig> heroDict = new Dictionary<int, HeroConfig>();
    private Dictionary<int, SceneConfig> sceneDict = new Dictionary<int, SceneConfig>();
    private Dictionary<int, LanguageConfig> languageDict = new Dictionary<int, LanguageConfig>();
    private LanguageConfigTable languageTable = new LanguageConfigTable();

    public void Load()
    {
        allList = ReadConfigs<HeroConfig>(ETXT_NAME.HeroConfig);
        // Only ids below 400 land in these sublists; weapons, cards and monsters are reachable
        // only through allList and heroDict.
        heroList = allList.FindAll(c => c.Id < 100);
        skillList = allList.FindAll(c => c.Id >= 100 && c.Id < 300);
        stageList = allList.FindAll(c => c.Id >= 300 && c.Id < 400);
        heroDict.Clear();
        // A duplicate Id overwrites the earlier row in the map while both stay in allList.
        foreach (HeroConfig config in allList)
            heroDict[config.Id] = config;

        sceneDict.Clear();
        foreach (SceneConfig config in ReadConfigs<SceneConfig>(ETXT_NAME.SceneConfig))
            sceneDict[config.Id] = config;

        languageTable = new LanguageConfigTable();
        languageDict.Clear();
        List<string[]> rows = ReadRows(ETXT_NAME.LanguageConfig);
        // Starting at 1 skips the header row, which also fixes the language count through
        // rows[0].Length.
        for (int i = 1; i < rows.Count; i++)
        {
            LanguageConfig config = new LanguageConfig();
            config.Id = ToInt(rows[i][0]);
            for (int k = 1; k < rows[0].Length; k++)
                config.Lang.Add(k < rows[i].Length ? rows[i][k] : string.Empty);
            languageTable.Data.Add(config);
            languageDict[config.Id] = config;
        }
    }

    public HeroConfig GetHeroConfig(int id)
    {
        HeroConfig config;
        // An unknown id leaves config null, so callers get null rather than an exception.
        heroDict.TryGetValue(id, out config);
        return config;
    }

    public HeroConfig GetSkillConfig(int id)
    {
        // Skills share the HeroConfig type and map, so any id resolves here, not only 100-299.
        return GetHeroConfig(id);
    }

    public SceneConfig GetSceneConfig(int id)
    {
        SceneConfig config;
        sceneDict.TryGetValue(id, out config);
        return config;
    }

    public LanguageConfig GetLanguageConfig(int id)
    {
        LanguageConfig config;
        languageDict.TryGetValue(id, out config);
        return config;
    }

    public LanguageConfigTable GetLanguageTable()
    {
        return languageTable;
    }

    public List<HeroConfig> GetAllConfigList()
    {
        return allList;
    }

    public List<HeroConfig> GetHeroConfigList()
    {
        return heroList;
    }

    public List<HeroConfig> GetSkillConfigList()
    {
        return skillList;
    }

    public List<HeroConfig> GetStageConfigList()
    {
        return stageList;
    }

    // 第一行（字段名）也在返回的列表里
    private static List<string[]> ReadRows(ETXT_NAME name)
    {
        List<string[]> rows = new List<string[]>();
        foreach (string line in Resources.Load<TextAsset>(name.ToString()).text.Split('\n'))
        {
            // Trimming '\r' lets files with Windows line endings split cleanly on '\n'.
            string row = line.TrimEnd('\r');
            // A comment needs '#' in the first column; blank and comment lines are dropped before
            // the header too, so the first kept line is the header.
            if (row.Trim().Length == 0 || row.StartsWith("#"))
                continue;
            rows.Add(row.Split('\t'));
        }
        return rows;
    }

    // 按字段名填：int、List<int>（| 分隔）、string
    private static List<T> ReadConfigs<T>(ETXT_NAME name) where T : new()
    {
        List<T> list = new List<T>();
        List<string[]> rows = ReadRows(name);
        for (int i = 1; i < rows.Count; i++)
        {
            T config = new T();
            // Cells beyond the header are ignored. Missing trailing cells leave defaults: 0, a
            // null list or a null string.
            for (int k = 0; k < rows[0].Length && k < rows[i].Length; k++)
            {
                // Header cells are trimmed, and a header with no matching field is skipped.
                FieldInfo field = typeof(T).GetField(rows[0][k].Trim());
                string value = rows[i][k].Trim();
                if (field == null)
                    continue;
                // A List<int> cell such as "3|5|8" becomes [3, 5, 8], and an empty cell becomes an
                // empty list. Any other field type gets the raw trimmed string.
                if (field.FieldType == typeof(int))
                    field.SetValue(config, ToInt(value));
                else if (field.FieldType == typeof(List<int>))
                    field.SetValue(config, value.Length == 0 ? new List<int>() : new List<string>(value.Split('|')).ConvertAll(ToInt));
                else
                    field.SetValue(config, value);
            }
            list.Add(config);
        }
        return list;
    }

    private static int ToInt(string value)
    {
        // Blank gives 0; non-numeric text makes int.Parse throw a FormatException.
        return value.Trim().Length == 0 ? 0 : int.Parse(value.Trim());
    }
}

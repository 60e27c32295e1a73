/*
 * Looks up localized text by numeric id in the language config table and can retranslate labels
 * and hero config strings. Init picks the 1-based column Type, from PlayerPrefs when saved or else
 * from the system language, and GetLanguage reads column Type-1. The int fields are the text ids
 * callers pass in. ChangLanguage walks a transform tree and swaps label text that matches the
 * first column, and ChangeConfigString overwrites hero strings in place, so both rely on Init
 * having set Type first.
 */
using System.Collections.Generic;
using UnityEngine;

public class Language
{
    public static string LanguageTag = "Language";

    /// <summary>
    /// A 1-based column number: 1 selects Lang[0] of each LanguageConfig.
    /// </summary>
    public static int Type = 1;
    /// <summary>
    /// 切换的语言
    /// </summary>
    public static string EnglishTap = string.Empty;

    public static int[] HouseTipLabel = new int[6];

    /// <summary>
    /// 该列表的界面会进行语种切换
    /// </summary>
    private static List<LanguageConfig> changList = new List<LanguageConfig>();

    /// <summary>
    /// 初始化
    /// </summary>
    public static void Init()
    {
        if (PlayerPrefs.HasKey(LanguageTag))
        {
            Type = PlayerPrefs.GetInt(LanguageTag);
        }
        else
        {
            // lts[0] "Chinese" counts as Simplified; a language the table has no column for reads English.
            Type = System.Array.IndexOf(lts, Application.systemLanguage.ToString());
            // IndexOf returns -1 for a name missing from lts, and this clamps it to 1.
            if (Type < 1)
                Type = 1;
            // The Lang count of the youxishezhi entry serves as the column count; with 3 columns,
            // a system language at index 5 falls back.
            if (Type > DataManager.Instance.GetLanguageConfig(youxishezhi).Lang.Count)
                Type = System.Array.IndexOf(lts, "English");
        }
        EnglishTap = lt[Type] == "English" ? " " : string.Empty;
    }

  

    public static int youxishezhi = 1000;
    public static int guangbi = 1001;
    public static int kaiqi =1002;
    /// <summary>
    /// lt holds display names and lts holds Unity SystemLanguage names, paired by index, so one
    /// Type selects both.
    /// </summary>
    public static string[] lt = new string[] {
        "简体中文" , "简体中文", "繁体中文", "English", "日本語","한국어", "Spanish", "Français", "Deutsch","हिन्दी", "русский", "Português", "Nederlands", "Türkiye", "Svenska"
    };
    public static string[] lts = new string[] {
         "Chinese", "ChineseSimplified","ChineseTraditional", "English", "Japanese","Korean", "Spanish", "French", "German","English", "Russian", "Portuguese", "Dutch", "Turkish", "Swedish"
    };
    public static int yinyue =1003;
    public static int yinxiao = 1004;
    public static int BackTip = 1005;
    public static int xuanze = 1006;
    public static int yixuanze = 1007;
    public static int choiceskilltip = 1008;
    public static int shengjichenggong = 1009;
    static int[] chengjiu = new int[] {
        1010,
        1011,
        1012,
        1013,
        1014,
        1015,
        1016,
        1017,
        1018
    };

    public static int liliang = 1019;
    public static int nengliang = 1020;
    public static int SkillTip = 1;

    public static int[] teachTitle = new int[] {
        1021,
        1022,
        1023,
        1024,
        1025,
        1026,
        1027

    };
    public static int[] teachinfo = new int[] {
        1028,
        1029,
        1030,
        1031,
        1032,
        1033,
        1034
    };

    public static int EndTip1 = 1035;
    public static int zuigaojilu = 1036;
    public static int EndTip3 = 1037;
    public static int EndTip4 = 1038;
    public static int EndTip5 = 1039;
    public static int jinbibuzu = 1040;
    public static int jiesuo = 1041;
    public static int skilltip = 1042;
    public static int weijiesuo = 1043;
    public static int zuigaodengji = 1044;
    public static int shengji = 1045;
    public static int zanweijiesuo = 1046;


    static int[] stageTip = new int[] {

        1047,
        1048,
        1049,
        1050,
        1051,
        1052
    };

    public static int shipinjiazaizhong = 2023;
    public static int shipinbofangchenggong = 2024;
    public static int jixutiaozhan = 2025;
    public static int buyfail = 2026;
    public static int jinbi = 2027;
    public static int fuhuo = 2028;
    public static int tiaoguoguanggao = 2029;
    public static int bofangshibai = 2030;
    public static int goumai = 2031;
    public static int jiesuochenggong = 2032;
    public static int guankanyige= 2034;
    

    /// <summary>
    /// 获取文字
    /// </summary>
    public static string GetLanguage(int iID)
    {
        // Id 0 means no text and returns empty without a table lookup.
        if (iID == 0)
            return string.Empty;

        LanguageConfig cLanguageConfig = DataManager.Instance.GetLanguageConfig(iID);
        if (null == cLanguageConfig)
        {
            Debug.LogError("GetLanguage config=null id=" + iID);
            return string.Empty;
        }

        if (Type == 0)
            Type = 1;

        // Type 3 reads Lang[2]; literal backslash-n pairs in the table become real line breaks.
        string str = cLanguageConfig.Lang[Type - 1];
        str = str.Replace(@"\n", "\n");
        return str;
    }

    /// <summary>
    /// 更改语言
    /// </summary>
    public static void ChangLanguage(Transform trans)
    {
        
        // Type 1 returns early because CheckLabel would replace Lang[0] text with Lang[0] again.
        if (trans == null || Type ==1)
            return;
        CheckLabel(trans);
        // Each child is checked, and a child with children of its own is passed back in, which
        // checks it once more before its descendants.
        for (int i = 0; i < trans.childCount; i++)
        {
            CheckLabel(trans.GetChild(i));
            if (trans.GetChild(i).childCount > 0)
                ChangLanguage(trans.GetChild(i));
        }
    }

    /// <summary>
    /// 检测是需要换语言
    /// </summary>
    public static void CheckLabel(Transform trans)
    {
        if (trans == null)
            return;
        UILabel Label = trans.gameObject.GetComponent<UILabel>();
        if (Label == null || string.IsNullOrEmpty(Label.text))
            return;

        if (changList.Count == 0)
        {
            LanguageConfigTable table = DataManager.Instance.GetLanguageTable();
            // A missing table leaves changList empty, so the build is retried on the next call.
            if (table == null)
                return;

            for (var k = 0; k < table.Data.Count; k++)
            {
                if (table.Data[k].Id >= 2000)
                    changList.Add(table.Data[k]);
            }
        }

        // Matching is exact string equality with Lang[0], and every entry is tested.
        for (var i = 0; i < changList.Count; i++)
        {
            if (Label.text.Equals(changList[i].Lang[0]))
            {
                Label.text = changList[i].Lang[Type - 1];
            }
        }
    }

    /// <summary>
    /// Overwrites Name, Desc and Lockdesc in place for each config whose matching lan id is
    /// positive; ids of 0 or less leave that text as it is.
    /// </summary>
    public static void ChangeConfigString()
    {
        List<HeroConfig> HeroList = DataManager.Instance.GetAllConfigList();
        for (int i = 0; i < HeroList.Count; i++)
        {
            HeroConfig config = HeroList[i];
            if (config.Name_lan_id > 0)
            {
                config.Name = GetLanguage(config.Name_lan_id);
            }
            if (config.Desc_lan_id >0)
            {
                config.Desc = GetLanguage(config.Desc_lan_id);
            }
            if (config.Lockdesc_lan_id >0)
            {
                config.Lockdesc = GetLanguage(config.Lockdesc_lan_id);
            }
        }
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    public static string GetLanguage(string sid)
    {
        return sid;
    }

    public static string GetLanguageName()
    {
        return lt[Type];
    }

    /// <summary>
    /// id is a 0-based index, 0 to 8, into chengjiu rather than a text id.
    /// </summary>
    public static string GetChengjiuTip(int id)
    {
        return GetLanguage(chengjiu[id]);
    }

    /// <summary>
    /// id is a 0-based index, 0 to 5, into stageTip.
    /// </summary>
    public static string GetStageTip(int id)
    {
        return GetLanguage(stageTip[id]);
    }
}

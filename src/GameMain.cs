/*
 * The boot object, kept across scene loads. Awake loads the config tables before Language.Init and
 * ChangeConfigString, instantiates the UI root, and adds the ad and analytics components. Start
 * opens the login panel. Each Update advances all TimerManager timers by the frame's delta time.
 */
using UnityEngine;

/// <summary>
/// 启动对象（场景里挂着的那一个）：加载配置、建 UI 根、挂广告和统计，打开开始菜单，驱动计时器。
/// </summary>
public class GameMain : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        DataManager.Instance.Load();
        Language.Init();
        Language.ChangeConfigString();

        Singleton<ResourceManager>.Instance.CreateResource("UIRoot_uipkg", null);
        GameObject root = (GameObject)Object.Instantiate(Singleton<ResourceManager>.Instance.GetResource("UIRoot_uipkg"));
        // The fixed name drops the "(Clone)" suffix, so lookups such as
        // GameObject.Find("UIRoot_uipkg/Camera") resolve.
        root.name = "UIRoot_uipkg";
        DontDestroyOnLoad(root);

        gameObject.AddComponent<AdmobManager>();
        gameObject.AddComponent<UmengAndroidLifeCycleCallBack>();
    }

    void Start()
    {
        LoginUI.Instance.Open();
    }

    void Update()
    {
        Singleton<TimerManager>.Instance.Update(Time.deltaTime);
    }

    void OnApplicationPause(bool pause)
    {
        // 切到后台时保存本局分数
        if (pause)
        {
            BattleUI.Instance.CheckSave();
        }
    }
}

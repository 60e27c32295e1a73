/*
 * Looks up the logic class named like the enum member and reads its static Instance. A set mono
 * means the panel is already open. Otherwise the loaded prefab copy is bound to that logic,
 * through a new UIMonoBehaviourBase and Awake, before the language pass runs.
 */
using System;
using UnityEngine;

// 打开界面：加载 <类型>_uipkg，放到 UIRoot_uipkg/Camera 下，交给同名界面类的单例。
public class PanelManager : Singleton<PanelManager>
{
    public void CreatePanel(EUILogicType type)
    {
        string name = type.ToString();
        // Type.GetType with a bare name finds only a class outside any namespace. Each
        // EUILogicType member must therefore match such a class that exposes a static Instance
        // property.
        UILogicBase logic = (UILogicBase)Type.GetType(name).GetProperty("Instance").GetValue(null, null);
        // 已经打开的界面保持原样
        if (logic.mono != null)
        {
            return;
        }

        string resname = name + "_uipkg";
        Singleton<ResourceManager>.Instance.CreateResource(resname, null);
        GameObject panel = GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource(resname)) as GameObject;
        panel.name = name;
        panel.transform.parent = GameObject.Find("UIRoot_uipkg/Camera").transform;
        panel.transform.localPosition = Vector3.zero;
        panel.transform.localScale = Vector3.one;

        logic.Awake(panel.AddComponent<UIMonoBehaviourBase>());
        Language.ChangLanguage(panel.transform);
    }
}

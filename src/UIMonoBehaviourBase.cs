/*
 * Added to each panel root by PanelManager and handed to the panel logic's Awake.
 */
using UnityEngine;

// 挂在每个界面根节点上：注册点击、设置贴图、每帧执行 UpdateAction。
public class UIMonoBehaviourBase : MonoBehaviour
{
    public System.Action UpdateAction;

    public void AddClick(GameObject go, VoidDelegate d)
    {
        // Assigning onClick replaces any handler set earlier on the same object.
        UIEventListener.Get(go).onClick = delegate (GameObject obj)
        {
            d(obj);
        };
    }

    public void SetUITexture(UITexture tex, string icon)
    {
        if (tex == null || string.IsNullOrEmpty(icon))
        {
            return;
        }
        // ResourceManager calls this back before CreateResource returns, and a failed load leaves
        // the texture null.
        Singleton<ResourceManager>.Instance.CreateResource(icon, delegate (int resid, object param)
        {
            tex.mainTexture = Singleton<ResourceManager>.Instance.GetResource(icon) as Texture;
        });
    }

    void Update()
    {
        if (UpdateAction != null)
        {
            UpdateAction();
        }
    }
}

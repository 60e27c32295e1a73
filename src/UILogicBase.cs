/*
 * Awake binds the logic to a panel root's component and transform. CloseUI destroys that root and
 * clears mono, while transform keeps its old reference.
 */
using UnityEngine;

// 界面逻辑基类：mono 不为空时界面处于打开状态（界面被销毁后 mono 等于 null）。
public class UILogicBase
{
    public UIMonoBehaviourBase mono;
    public Transform transform;

    public virtual void Awake(UIMonoBehaviourBase uibase)
    {
        mono = uibase;
        transform = uibase.transform;
    }

    public void CloseUI()
    {
        // 关闭已关闭的界面什么也不做
        if (mono == null)
        {
            return;
        }
        Object.Destroy(mono.gameObject);
        mono = null;
    }
}

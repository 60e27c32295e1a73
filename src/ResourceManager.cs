/*
 * Keeps one loaded object per name in resList, and resIds maps each name to its index. Loading
 * through Resources is synchronous, so CreateResource calls onProgress with 1 and then onFinish
 * before it returns. GetResource called after that finds the object.
 */
using System.Collections.Generic;
using UnityEngine;

// 资源管理：按名字后缀决定资源类型，每个资源只加载一次并缓存，resid 是它在缓存里的序号。
public class ResourceManager
{
    private Dictionary<string, int> resIds = new Dictionary<string, int>();
    private List<Object> resList = new List<Object>();

    public void CreateResource(string name, AssetLoadFinish onFinish, object param = null, AssetLoadProgress onProgress = null)
    {
        int resid;
        if (!resIds.TryGetValue(name, out resid))
        {
            resid = resList.Count;
            // Resources.Load gives null for a missing asset. That null is cached too, so later
            // calls with the same name do not try again.
            resList.Add(Load(name));
            resIds.Add(name, resid);
        }
        if (onProgress != null)
        {
            onProgress(resid, param, 1f);
        }
        if (onFinish != null)
        {
            onFinish(resid, param);
        }
    }

    public Object GetResource(string name)
    {
        int resid;
        if (resIds.TryGetValue(name, out resid))
        {
            return resList[resid];
        }
        // A name never passed to CreateResource gives null.
        return null;
    }

    private static Object Load(string name)
    {
        switch (GetAssetType(name))
        {
            case EAssetType.Icon:
                return Resources.Load<Texture>(name);
            case EAssetType.Sound:
                return Resources.Load<AudioClip>(name);
            // Names ending in _effectpkg or _uipkg, or with no known suffix, all load as
            // GameObject.
            default:
                return Resources.Load<GameObject>(name);
        }
    }

    private static EAssetType GetAssetType(string name)
    {
        if (name.EndsWith("_iconpkg"))
            return EAssetType.Icon;
        if (name.EndsWith("_soundpkg"))
            return EAssetType.Sound;
        if (name.EndsWith("_effectpkg"))
            return EAssetType.Effect;
        if (name.EndsWith("_uipkg"))
            return EAssetType.UI;
        return EAssetType.Other;
    }
}

/*
 * Declares callback signatures for asset loading: completion callbacks for each kind of asset,
 * progress callbacks that add a float, and AssetLoadFinish and AssetLoadProgress, which also pass
 * back a resource id and the caller's untyped param.
 */
using UnityEngine;

// AssetLoader 模块使用的callback
public delegate void ModelLoadFinish( GameObject model, int objmodelid, string name);
public delegate void SceneLoadFinish();
public delegate void UILoadFinish();
public delegate void EffectLoadFinish(GameObject effect, int objeffectid);
public delegate void CommonResLoadFinish();
public delegate void ResourceLoadFinish( object param );
public delegate void ResourceLoadProgress( object param, float progress );
public delegate void ObjectLoadProgress( float progress );

// 异步加载Object，也就是prefab
// 各个资源分类的prefab统一使用这种形式加载
public delegate void AssetLoadFinish(int resid, object param);
public delegate void AssetLoadProgress(int resid, object param, float progress);

using System;
using UnityEngine;

//AssetBundle加载完成回调
public delegate void LoadLocalAssetCallback(EAssetType type, string name, WWW www, int resid, object param);

//WWW加载进度回调
public delegate void LoadLocalProgress(EAssetType type, string name, float progress, int resid, object param);

//Res加载完成的回调
public delegate void LoadLocalResourceCallback(EAssetType type, string name, UnityEngine.Object obj, int resid, object param );

using UnityEngine;

//对象池预加载回调
public delegate void CallBackObjPool();

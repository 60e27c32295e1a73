/*
 * Collects shared delegate types for UI and game events: callbacks taking a GameObject,
 * single-value callbacks, and an EventWith family named after the argument each one passes.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void ActionBoolBack(bool b);
public delegate void ActionIntBack(int id);
public delegate void BoolDelegate(GameObject go, bool state);
public delegate void VoidDelegate(GameObject go);
public delegate void GetObjBack(GameObject obj);
public delegate void StringGetBack(string info);
public delegate void HandlerEvent(object param);
public delegate void TimerTickCallback(Timer timer);

public delegate void EventWithBool(bool pMsg);
public delegate void EventWithInt(int pMsg);
public delegate void EventWithIntAndBool(int pMsg, bool pIsTrue);
public delegate void EventWithIntAndInt(int pMsg, int pIndex);
public delegate void EventWithIntList(List<int> pMsg);
public delegate void EventWithLong(long pMsg);
public delegate void EventWithLongList(List<long> pMsg);
public delegate void EventWithNoArgs();
/// <summary>
/// EventWithParams takes any number of arguments, including none; a handler receives them as one
/// object array and must check its length and cast each item.
/// </summary>
public delegate void EventWithParams(params object[] pArgs);
public delegate void EventWithString(string pMsg);
public delegate void EventWithTransform(Transform pMsg);
public delegate void EventWithVector3(Vector3 pMsg);

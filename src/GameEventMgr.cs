/*
 * Keeps one multicast delegate per event name. Registering combines a handler into the chain,
 * unregistering removes it, and executing calls the whole chain with the parameter. Registering
 * the same handler twice makes it run twice.
 */
using System.Collections.Generic;

// 事件：按名字注册、注销、派发，参数可以为 null。
public class GameEventMgr : Singleton<GameEventMgr>
{
    private Dictionary<string, HandlerEvent> events = new Dictionary<string, HandlerEvent>();

    public void RegisterEvent(string key, HandlerEvent handler)
    {
        HandlerEvent old;
        events.TryGetValue(key, out old);
        // For a new key, old is null, and null + handler is just handler.
        events[key] = old + handler;
    }

    public void UnRegisterEvent(string key, HandlerEvent handler)
    {
        HandlerEvent old;
        if (events.TryGetValue(key, out old))
        {
            // Removing the last handler leaves a null entry, which ExecuteEvent skips.
            events[key] = old - handler;
        }
    }

    public void ExecuteEvent(string key, object param)
    {
        HandlerEvent handler;
        if (events.TryGetValue(key, out handler) && handler != null)
        {
            handler(param);
        }
    }
}

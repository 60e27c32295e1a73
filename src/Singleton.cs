// 单例基类：第一次访问 Instance 时创建。
public class Singleton<T> where T : new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // T needs a public parameterless constructor, and each Singleton<X> keeps its own
            // instance.
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }
}

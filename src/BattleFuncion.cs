/*
 * Holds one shared random generator for battle rolls, which can be replaced by a seeded one. Also
 * spawns effect prefabs under a parent with an optional lifetime and a spawn callback.
 */
using UnityEngine;

// 战斗用的随机数和特效
public class BattleFuncion
{
    private static System.Random random = new System.Random();

    public static void SetRandomSeed(int seed)
    {
        // A new generator replaces the old one, so the same seed repeats the same sequence of
        // GetRandom results.
        random = new System.Random(seed);
    }

    // 包含 min 和 max；max 小于 min 时返回 min
    public static int GetRandom(int min, int max)
    {
        if (max <= min)
        {
            return min;
        }
        // Next excludes its upper bound, hence max + 1; GetRandom(1, 3) yields 1, 2 or 3.
        return random.Next(min, max + 1);
    }

    // 特效放在 parent 下，lifeTime 秒后删除；lifeTime 小于 0 时一直保留（由 CardBase.ClearEffect 收走）
    // flag：所有调用都传 false，没有用到
    public static void ShowEffect(string name, Component parent, Vector3 localPos, Vector3 euler, bool flag, float lifeTime, GetObjBack onSpawned = null)
    {
        Singleton<ResourceManager>.Instance.CreateResource(name, null);
        GameObject effect = GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource(name)) as GameObject;
        // The parent is set first so the position, angles and unit scale that follow are local to
        // it.
        effect.transform.parent = parent.transform;
        effect.transform.localPosition = localPos;
        effect.transform.localEulerAngles = euler;
        effect.transform.localScale = Vector3.one;
        if (lifeTime >= 0)
        {
            Object.Destroy(effect, lifeTime);
        }
        // The callback gets the effect after it is placed, so callers can adjust it further.
        if (onSpawned != null)
        {
            onSpawned(effect);
        }
    }
}

/*
 * Routes rewarded-ad results and store purchases to the panels that asked for them. The type
 * passed to ShowMovie is kept in one shared field, and AdReward later reads it. A second ShowMovie
 * before the reward arrives therefore redirects that reward.
 */
using UnityEngine;

public enum EGTeCyriTecEventType
{
    /// <summary>
    /// Only type 2 has a name; types 1 and 3 appear as plain numbers in AdReward.
    /// </summary>
    ShowValid = 2
}

/// <summary>
/// 广告与内购的桥：ShowMovie 记下类型去播激励视频，AdReward 按记下的类型发奖励；Buy 向商店买金币包。
/// </summary>
public class CyritecInterface
{
    private static CyritecInterface _instance;
    private int movieType;

    public static CyritecInterface GetInstance()
    {
        if (_instance == null)
        {
            _instance = new CyritecInterface();
        }
        return _instance;
    }

    public void ShowMovie(int type)
    {
        movieType = type;
        // The type is recorded even when the ad cannot be shown; the player just sees a loading
        // popup.
        if (!AdmobManager.Instance.ShowAd(type))
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.shipinjiazaizhong));
        }
    }

    public void AdReward()
    {
        // Any type other than 1, 2 or 3 gives no reward.
        switch (movieType)
        {
            case 1:
                BattleEndUI.Instance.AdAward();
                break;
            case (int)EGTeCyriTecEventType.ShowValid:
                GoldMovieUI.Instance.AdAward();
                break;
            case 3:
                HeroInfoUI.Instance.AdReward();
                break;
        }
    }

    public void Buy(int index)
    {
        // On success the index goes to BuyGoldUI.PurchaseBack first, then to LoginUI.AddBuyTimes.
        if (AppStore.Buy(index))
        {
            BuyGoldUI.Instance.PurchaseBack(index);
            LoginUI.Instance.AddBuyTimes(index);
        }
        else
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.buyfail), Color.red);
        }
    }
}

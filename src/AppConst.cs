/*
 * Static values shared across the game: a review timestamp, the result title duration, the store
 * page address, and the placement and unit identifiers handed to the ad services.
 */
using UnityEngine;

public class AppConst : MonoBehaviour
{
	public static long AppraiseTime;

    public static float ResultTitleTime = 2f;

    public static readonly string UnityRewardPlaceId = "rewardedVideo";

    public static readonly string LikeUrl = "https://play.google.com/store/apps/details?id=com.talletra.dontcheat";

    public static readonly string UnityAdId = "YOUR_UNITY_ADS_GAME_ID";

    public static readonly string AdMobID = "YOUR_ADMOB_APP_ID";

    public static readonly string BannerMedID = "YOUR_ADMOB_BANNER_MED_UNIT_ID";

    public static readonly string BannerDownID = "YOUR_ADMOB_BANNER_DOWN_UNIT_ID";

    public static readonly string MobRewardID = "YOUR_ADMOB_REWARD_UNIT_ID";
}

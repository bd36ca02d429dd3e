/// <summary>
/// Reward kinds for video ads: main presets with props, or shoe props.
/// </summary>
public enum AdRewardType 
{
	rewardMovieAds_MainPresetAndProps = 1,
	rewardMovieAds_ShoeProps = 2,
}

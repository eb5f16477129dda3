/*
 * Screen edge where a mobile ad is placed: top (0) or bottom (1).
 */
namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top = 0,
		Bottom = 1,
	}
}

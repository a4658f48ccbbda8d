/*
 * Enumerations for the ad's screen position, the user's gender and the native ad kind.
 */
namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top,
		Bottom,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
		Center,
	}

	public enum Gender
	{
		Unknown,
		Male,
		Female,
	}

	public enum NativeAdType
	{
		CustomTemplate,
	}
}

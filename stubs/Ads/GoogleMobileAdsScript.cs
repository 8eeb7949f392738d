// Stands in for the game's ad component (GoogleMobileAdsScript, which talks to the Google Mobile Ads
// service): no ad is shown and play goes on; each request is printed and counted.
using UnityEngine;

public class GoogleMobileAdsScript : MonoBehaviour
{
	/// <summary>How many interstitial ads were requested (for tests).</summary>
	public static int Interstitials;

	public void ShowInterstitial()
	{
		Interstitials++;
		Host.Output("ad requested: interstitial");
	}
}

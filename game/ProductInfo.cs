/*
 * Holds compile-time string constants for the store listing, version strings, ad feed URLs,
 * package prefixes, ad identifiers and the privacy policy link. The MonoBehaviour declares no
 * fields or methods, so other code reads these values through the class name.
 */
using UnityEngine;

public class ProductInfo : MonoBehaviour {
	public const string ProductName = "Police Cop Car Driving 3D";
	public const string BundleIdentifier = "com.Zentrix.PoliceCopCarDriving3D";

	/// <summary>
	/// Joined at compile time with the bundle identifier, so changing that identifier also changes
	/// this store link.
	/// </summary>
	public const string RateMeUrl = "https://play.google.com/store/apps/details?id=" + BundleIdentifier;
	public const string MoreGamesUrl = "https://play.google.com/store/apps/developer?id=Zentrix.";
	public const string BundleVersion = "1.0";
	public const string BundleVersionCode = "1";
	public const string IasAdUrl = "http://ias.zentrixlabs.example/ad/1.json";
	public const string IasAdUrlBackscreen = "http://ias.zentrixlabs.example/ad/5.json";
	public const string IasPackageList1 = "com.Zentrix.";
	public const string IasPackageList2 = "com.zentrixlabs.";


	public const string bannerID = "YOUR_ADMOB_BANNER_UNIT_ID";
	public const string interstitialID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID"; 

	public const string adcolonyAppId = "YOUR_ADCOLONY_APP_ID";
	public const string adcolonyZoneId = "YOUR_ADCOLONY_ZONE_ID";
	public const string adcolonyAppVersion = "1.0";

	public const string privacyPolicyUrl = "http://zentrixlabs.example/privacy.html";
}

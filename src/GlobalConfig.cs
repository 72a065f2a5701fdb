/*
 * Holds app-wide constants: store product ids, hint-pack amounts and price labels, leaderboard,
 * app and ad unit ids, and the debug flag that DebugLog reads.
 */
using UnityEngine;

public static class GlobalConfig {

    public static string REMOVE_ADS_BUNDLE = "com.rentavo.slide.puzzle.puppy.rescue.free.removeads";
    /// <summary>
    /// Index 0 of IAP_VALUE, IAP_PRICE and CONSUM_IAP_BUNDLE holds 3, $0.99 and the hintpack1
    /// product, and the later indices continue in the same order.
    /// </summary>
    public static int[] IAP_VALUE = new int[] { 3, 16, 33, 78 };
    public static string[] IAP_PRICE = new string[] { "$0.99", "$4.99", "$9.99", "$20.99" };



    public static string[] CONSUM_IAP_BUNDLE = new string[] // For mobile
	{
        "com.rentavo.slide.puzzle.puppy.rescue.free.hintpack1",
        "com.rentavo.slide.puzzle.puppy.rescue.free.hintpack2",
        "com.rentavo.slide.puzzle.puppy.rescue.free.hintpack3",
        "com.rentavo.slide.puzzle.puppy.rescue.free.hintpack4"
    };

    public static string[] NONCONSUM_IAP_BUNDLE = new string[] // For mobile
	{
		"com.rentavo.slide.puzzle.puppy.rescue.free.starmode",
		"com.rentavo.slide.puzzle.puppy.rescue.free.classicmode",
		"com.rentavo.slide.puzzle.puppy.rescue.free.movingmode",
		"com.rentavo.slide.puzzle.puppy.rescue.free.rotationmode"
	};

	/// <summary>
	/// Listed in the same order as the mode products in NONCONSUM_IAP_BUNDLE.
	/// </summary>
	public static PackType[] NONCONSUME_IAP_PACKTYPE = new PackType[]
	{
		PackType.STAR,
		PackType.CLASSIC,
		PackType.MOVING,
		PackType.ROTATION
	};

	public static string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";

	//============== production adsid
	public static string ADMOB_APP_ID = "YOUR_ADMOB_APP_ID";
	public static string BANNER_ADS_ID = "YOUR_BANNER_AD_UNIT_ID";
	public static string INTERSTITIAL_ADS_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	public static string REWARD_ADS_ID = "YOUR_REWARD_AD_UNIT_ID";

    public static string IOS_APP_ID = "YOUR_IOS_APP_ID";
    /// <summary>
    /// DebugLog writes nothing while this is false.
    /// </summary>
    public static bool isDebugMode = false;
}

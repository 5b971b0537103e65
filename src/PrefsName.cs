/*
 * Holds the PlayerPrefs key names used across the game as static strings. BallsSkin and LinesSkin
 * are prefixes followed by a cell's 1-based number, and CoinVideoChance is followed by the day's
 * short date string.
 */
using System;

public class PrefsName
{
	public static String highScore = "highScore";
	public static String savedHighScore = "savedHighScore";
	public static String SoundOff = "SoundOff";
	public static String savedNumberOfDiamonds = "savedNumberOfDiamonds";
	public static String unlock_item_ = "unlock_item_";
	public static String DidShowFastForwardMessage = "DidShowFastForwardMessage" ;
	public static String CurrentBallSkinId = "CurrentBallSkinId" ;
	public static String CurrentLineSkinId = "CurrentLineSkinId" ;

	public static String IsDarkBg = "IsDarkBg";

	public static String NoAds = "NoAds";

	public static String BallsSkin = "HasOpenedBalls_";

	public static String LinesSkin = "LinesSkin_";

	public static String GiftTime = "GiftTime";

	public static string CoinVideoChance = "CoinVideoChance";

}

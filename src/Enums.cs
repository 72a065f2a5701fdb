/// <summary>
/// Game modes. The order is fixed: GlobalConfig.NONCONSUM_IAP_BUNDLE and the panels' sprite lists are indexed by it.
/// </summary>
public enum PackType { STAR, CLASSIC, MOVING, ROTATION }

/// <summary>
/// Tile sides in clockwise order; BlockGO.Rotate steps one place and wraps NONE back to LEFT.
/// </summary>
public enum Direction { LEFT, TOP, RIGHT, DOWN, NONE }

/// <summary>
/// Tile shapes as numbered in the level files and the sprite arrays.
/// </summary>
public enum OrientationType { Blank, Straight1, Straight2, BendLT, BendTR, BendRD, BendDL, Half1, Half2, Half3, Half4, Final, DualBend1, DualBend2, Cross }

public enum PathType { NONE, STRAIGHT, BEND, HALF, BLANK, DUALBEND, CROSS }

/// <summary>
/// Popup objects on the canvas are named after these values.
/// </summary>
public enum PopupName { PopupMainMenu, PopupSelectPack, PopupSelectLevel, PopupIngame, PopupResult, PopupDailyGift, PopupDailyChallenge, PopupUnlockPackage, PopupWaiting, PopupNativeAd, PopupHowToPlay, PopupShop, PopupSetting, PopupQuit }

public enum SoundName { ButtonClick, StarEarn, StarCollect, Swap, Win, Lose }

public enum RewardVideoType { GET_HINT_RESULT, GET_HINT_INGAME, GET_X2_HINT }

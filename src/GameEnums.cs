/// <summary>
/// Enums for game and edit states, ad types, enIAP items and channels, plus AdCallBack.
/// </summary>
public enum enGameStatus
{
	NULL,
	Game,
	GameOver,
	NoPlay,
}

public enum enEditStatus
{
	NULL,
	AddZuJian,
	LianJieZuJian,
}

public enum enAdType
{
	Banner,
	Interstitial,
	Rewarded,
}

public enum enIAP
{
	NULL,
	REMOVEAD,
}

public enum enChannelId
{
	TapTap,
}

public delegate void AdCallBack();

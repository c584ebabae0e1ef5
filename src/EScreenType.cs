/// <summary>
/// The UI's screens. AppSuspendEvent reports the one shown.
/// </summary>
public enum EScreenType
{
	TapToStart,
	CharacterStore,
	Options,
	CoreGame,
	GameOver,
	WatchAd,
	PauseScreen,
	DailyReward,
	Credits,
	FTUE,
	InteractiveFTUE,
	IAPWarningPopup,
	GenericChoicePopup,
	GameOverButtons,
	NewReward
}

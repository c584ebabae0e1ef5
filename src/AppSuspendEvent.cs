/*
 * Builds the "App Suspend" analytics event. Its one field of its own is the name of the UI screen
 * current when the event was constructed. It follows the same build, push and minimal-trim
 * sequence as the other events.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityShared.Analytics;

public class AppSuspendEvent : AnalyticEvent
{
	/// <summary>
	/// Captured once in the constructor, so it names the screen shown at construction time, not at
	/// push time.
	/// </summary>
	private string	m_sCurrentScreen;

	public AppSuspendEvent()
	{
		// UI_Controller.Instance has to exist when the event is constructed, since the current
		// screen is read from it directly.
		switch (UI_Controller.Instance.m_eCurrentScreen)
		{
		case EScreenType.TapToStart: m_sCurrentScreen = "TapToStart"; break;
		case EScreenType.CharacterStore: m_sCurrentScreen = "CharacterStore"; break;
		case EScreenType.Options: m_sCurrentScreen = "Options"; break;
		case EScreenType.CoreGame: m_sCurrentScreen = "CoreGame"; break;
		case EScreenType.GameOver: m_sCurrentScreen = "GameOver"; break;
        case EScreenType.WatchAd: m_sCurrentScreen = "WatchAd"; break;
		case EScreenType.PauseScreen: m_sCurrentScreen = "PauseScreen"; break;
		case EScreenType.DailyReward: m_sCurrentScreen = "DailyReward"; break;
		case EScreenType.Credits: m_sCurrentScreen = "Credits"; break;
		case EScreenType.FTUE: m_sCurrentScreen = "FTUE"; break;
		case EScreenType.InteractiveFTUE: m_sCurrentScreen = "InteractiveFTUE"; break;
		case EScreenType.IAPWarningPopup: m_sCurrentScreen = "IAPWarningPopup"; break;
		case EScreenType.GenericChoicePopup: m_sCurrentScreen = "GenericChoicePopup"; break;
		case EScreenType.GameOverButtons: m_sCurrentScreen = "GameOverButtons"; break;
		case EScreenType.NewReward: m_sCurrentScreen = "NewReward"; break;
		// Any EScreenType value without a case above is reported as "Other".
		default: m_sCurrentScreen = "Other"; break;
		}

		m_eventName  = "App Suspend";
	}

	public override void BuildEvent()
	{
		//dont forget to call the base class
		base.BuildEvent();

		AnalyticsManager eventManager = AnalyticsManager.Get();

		AnalyticEventMetadata metaData = eventManager.m_analyticsData.GetAnalyticEventMetadata();
		metaData.RecordTriggered();

		m_built = true;
	}

	public override void PushDataToDict(Dictionary<string, object> o_toFill) 
	{
		base.PushDataToDict(o_toFill);

		o_toFill.Add("Screen", m_sCurrentScreen );
	}

	public override void PushDataToDict_Minimal(Dictionary<string, object> o_toFill) 
	{
		PushDataToDict(o_toFill);

		// Only the "Screen" key is named for keeping.
		HashSet<string> keysToKeep = new HashSet<string>() {
			"Screen"
		};

		RemoveUnwantedEntries(o_toFill, keysToKeep);
	}
}

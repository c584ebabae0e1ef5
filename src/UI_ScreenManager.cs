using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one screen at a time and tells UI_Controller which one it is.
/// </summary>
public class UI_ScreenManager : MonoBehaviour
{
	public List<UI_ActivateScreens>			m_tScreens;

	public void SwitchScreens( UI_ActivateScreens i_tScreen )
	{
		foreach( UI_ActivateScreens screen in m_tScreens )
		{
			screen.gameObject.SetActive( screen == i_tScreen );
		}

		i_tScreen.gameObject.SetActive( true );
		UI_Controller.Instance.m_eCurrentScreen = i_tScreen.m_eScreenType;
	}

	public UI_ActivateScreens GetScreen( EScreenType i_eScreenType )
	{
		return m_tScreens.Find( screen => screen.m_eScreenType == i_eScreenType );
	}
}

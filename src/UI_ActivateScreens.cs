using UnityEngine;

/// <summary>
/// Sits on each screen's root object and names the screen.
/// </summary>
public class UI_ActivateScreens : MonoBehaviour
{
	public EScreenType						m_eScreenType;
}

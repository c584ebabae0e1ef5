using UnityEngine;

/// <summary>
/// One car of the shop: its prefab and its name.
/// </summary>
public class UI_HorseProperties : MonoBehaviour
{
	public GameObject						carPrefab;
	public string							m_sName;
}

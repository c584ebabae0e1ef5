using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the explosions' debris lying about until the next run clears them.
/// </summary>
public class ParticleDebrisManager : MonoBehaviour
{
	private List<GameObject>				m_tDebris = new List<GameObject>();

	public void AddDebris( GameObject i_tDebris )
	{
		m_tDebris.Add( i_tDebris );
	}

	public void CleanList()
	{
		foreach( GameObject debris in m_tDebris )
		{
			Destroy( debris );
		}
		m_tDebris.Clear();
	}
}

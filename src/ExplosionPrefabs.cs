using UnityEngine;

/// <summary>
/// Sits on an explosion whose children are its debris.
/// </summary>
public class ExplosionPrefabs : MonoBehaviour
{
	// The debris stay until the manager cleans up, so the whole explosion is handed over.
	public void Init( ParticleDebrisManager i_tDebrisManager )
	{
		i_tDebrisManager.AddDebris( gameObject );
	}
}

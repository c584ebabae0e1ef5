using UnityEngine;

/// <summary>
/// A robber walks straight on from his spawn point.
/// </summary>
public class BaddyWalk : MonoBehaviour
{
	public TheLogic							logicRef;
	public float							Speed = 1f;

	private void Update()
	{
		if( logicRef.bPaused || logicRef.bGameOver )
			return;

		transform.Translate( Vector3.forward * Speed * Time.deltaTime );
	}
}

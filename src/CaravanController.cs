using UnityEngine;

/// <summary>
/// A caravan drops from its spawn height to the ground, then drives on at Speed. Its hits are
/// physics, which the engine host stands in for (it reports them to TheLogic.CollideWith).
/// </summary>
public class CaravanController : MonoBehaviour
{
	public float							Speed = 2f;
	public float							fallSpeed = 20f;
	public FTUEController					ftueCont;

	// Forces of a hit, for the physics.
	public float							launchPower;
	public float							bouncePowerY;
	public float							bouncePowerZ;

	private TheLogic						m_tLogic;

	public void Init( TheLogic i_tLogic )
	{
		m_tLogic = i_tLogic;
	}

	private void Update()
	{
		if( m_tLogic.bPaused || m_tLogic.bGameOver )
			return;

		Vector3 pos = transform.position;
		if( pos.y > 0.0f )
		{
			pos.y -= fallSpeed * Time.deltaTime;
			if( pos.y < 0.0f )
				pos.y = 0.0f;
			transform.position = pos;
		}
		else
		{
			transform.Translate( Vector3.forward * Speed * Time.deltaTime );
		}
	}
}

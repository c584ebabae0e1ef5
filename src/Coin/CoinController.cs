using UnityEngine;

namespace Coin
{
	/// <summary>
	/// A coin GameController knows of; ReInit puts it back, uncollected, where it started.
	/// </summary>
	public class CoinController : MonoBehaviour
	{
		private Vector3						m_tStartPosition;

		private void Start()
		{
			m_tStartPosition = transform.position;
			GameController.Instance.AddCoinController( this );
		}

		private void OnDestroy()
		{
			if( GameController.Instance != null )
				GameController.Instance.RemoveCoinController( this );
		}

		public void ReInit()
		{
			transform.position = m_tStartPosition;
			gameObject.SetActive( true );
		}
	}
}

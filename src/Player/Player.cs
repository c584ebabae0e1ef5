using UnityEngine;

namespace Player
{
	/// <summary>
	/// A player GameController knows of. FakeInput plays a tap for it, and a tap scores a point.
	/// </summary>
	public class Player : MonoBehaviour
	{
		public int							m_iScore = 0;

		private Vector3						m_tStartPosition;
		private Quaternion					m_tStartRotation;

		private void Start()
		{
			m_tStartPosition = transform.position;
			m_tStartRotation = transform.rotation;
			GameController.Instance.AddPlayer( this );
		}

		private void OnDestroy()
		{
			if( GameController.Instance != null )
				GameController.Instance.RemovePlayer( this );
		}

		public void FakeInput()
		{
			m_iScore++;
		}

		public void ResetScore()
		{
			m_iScore = 0;
		}

		public void ReInit( bool i_bResetScore )
		{
			transform.position = m_tStartPosition;
			transform.rotation = m_tStartRotation;

			if( i_bResetScore )
				ResetScore();
		}
	}
}

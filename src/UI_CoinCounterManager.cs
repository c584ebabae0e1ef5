/*
 * Shows a coin total that climbs by one on each timer trigger toward the sum of coins added.
 * AddCoins only queues coins and starts the timer; Update spends one queued coin per trigger and
 * stops at zero. ClearTimer adds whatever is still queued in one jump.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityShared.Utils;

/// <summary>
/// The run's coin counter. Coins added count up one at a time; ClearTimer settles them at once.
/// </summary>
public class UI_CoinCounterManager : MonoBehaviour
{
	public Text								text;
	[Tooltip( "Coins counted up per second" )]
	public float							countUpRate = 20f;
	public int								inGameCurrentSoftCurrency;

	private int								m_iPendingCoins;
	private GenericTimer					m_tCountUpTimer = new GenericTimer();

	public void AddCoins( int i_iCoins )
	{
		m_iPendingCoins += i_iCoins;

		// The timer starts only when coins are queued and it is not already running, so calls made
		// during a count-up do not restart it.
		if( m_iPendingCoins > 0 && !m_tCountUpTimer.IsTimerOn() )
		{
			m_tCountUpTimer.StartTimer_WithFrequency( countUpRate, 0f, 0 );
		}
	}

	private void Update()
	{
		m_tCountUpTimer.Process( Time.deltaTime );

		if( m_tCountUpTimer.IsTriggered() )
		{
			m_iPendingCoins--;
			SetInGameSoftCurrencyText( inGameCurrentSoftCurrency + 1 );

			if( m_iPendingCoins <= 0 )
			{
				m_tCountUpTimer.SwitchTimerOff();
			}
		}
	}

	public void ClearTimer()
	{
		m_tCountUpTimer.SwitchTimerOff();
		SetInGameSoftCurrencyText( inGameCurrentSoftCurrency + m_iPendingCoins );
		m_iPendingCoins = 0;
	}

	public void SetInGameSoftCurrencyText( int i_iCoins )
	{
		inGameCurrentSoftCurrency = i_iCoins;
		text.text = i_iCoins.ToString();
	}
}

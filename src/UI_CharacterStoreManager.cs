using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityShared.Analytics;

/// <summary>
/// The car shop: shows a car turning on its stand, browses the cars, unlocks the next one for coins
/// and picks an unlocked one to drive. A car is unlocked when its index is at most the saved
/// CurrentGatchaIndex, so car 0 is had from the start.
/// </summary>
public class UI_CharacterStoreManager : MonoBehaviour
{
	public TheLogic							logic;
	public List<UI_HorseProperties>			m_tAllHorseProperties;

	[Header( "Shop car tweakables" )]
	public float							targetScale = 1f;
	public bool								bEnlarging = false;
	public float							scaleTime = 0.3f;
	public float							rotateSpeed = 45f;

	[Header( "Shop prices" )]
	public int								gatchaPrice = 100;

	private bool							m_bRotating = false;

	private void Update()
	{
		if( m_bRotating )
		{
			logic.currentShopCar.transform.Rotate( 0f, rotateSpeed * Time.deltaTime, 0f );
		}
	}

	public void StopRotation()
	{
		m_bRotating = false;
	}

	/// <summary>
	/// Grows the shop car to targetScale, or shrinks it to nothing and takes it away with the shop
	/// camera, so the next opening grows a car again.
	/// </summary>
	public IEnumerator ScaleCar()
	{
		// Browsing swaps in a new car at full size; this one is followed till it goes.
		GameObject car = logic.currentShopCar;
		float scaleFrom = car.transform.localScale.x;
		float scaleTo = bEnlarging ? targetScale : 0.0f;
		float progress = 0.0f;

		while( progress < 1.0f && car != null )
		{
			progress += Time.deltaTime / scaleTime;
			float scale = Mathf.Lerp( scaleFrom, scaleTo, progress );
			car.transform.localScale = new Vector3( scale, scale, scale );

			yield return null;
		}

		if( !bEnlarging && car != null )
		{
			Destroy( car );
			logic.shopCarCamera.SetActive( false );
		}
	}

	// Button: open the shop on the car being driven.
	public void OpenStore()
	{
		UI_Controller.Instance.SwitchScreens( EScreenType.CharacterStore );
		logic.SwapCar( TheLogic.CarType.e_Shop, logic.CurrentGameCarNum );

		bEnlarging = true;
		StartCoroutine( ScaleCar() );
		m_bRotating = true;
	}

	// Button.
	public void NextCar()
	{
		ShowCar( logic.currentShopCarNum + 1 );
	}

	// Button.
	public void PreviousCar()
	{
		ShowCar( logic.currentShopCarNum - 1 );
	}

	private void ShowCar( int i_iCarNum )
	{
		int numCars = m_tAllHorseProperties.Count;
		logic.SwapCar( TheLogic.CarType.e_Shop, ( i_iCarNum + numCars ) % numCars );
	}

	// Button: unlock the next car for gatchaPrice coins and show it.
	public void BuyGatcha()
	{
		int carNum = SaveData.Instance.GetInt( ESaveDataKeyInt.CurrentGatchaIndex ) + 1;
		int coins = SaveData.Instance.GetInt( ESaveDataKeyInt.Coins );

		if( carNum < m_tAllHorseProperties.Count && coins >= gatchaPrice )
		{
			SaveData.Instance.SetInt( ESaveDataKeyInt.Coins, coins - gatchaPrice );
			SaveData.Instance.SetInt( ESaveDataKeyInt.CurrentGatchaIndex, carNum );
			ShowCar( carNum );

			AnalyticsManager.Get().SendEvent( new CarUnlockedEvent( m_tAllHorseProperties[ carNum ].m_sName, "Gatcha", carNum + 1 ) );
		}
	}

	// Button: drive the car shown, if it is unlocked.
	public void PickCar()
	{
		if( logic.currentShopCarNum <= SaveData.Instance.GetInt( ESaveDataKeyInt.CurrentGatchaIndex ) )
		{
			logic.SwapCar( TheLogic.CarType.e_Gameplay, logic.currentShopCarNum );
			SaveData.Instance.SetInt( ESaveDataKeyInt.CurrentCar, logic.CurrentGameCarNum );
		}
	}

	// Button.
	public void CloseStore()
	{
		logic.DestroyShopCar();
		UI_Controller.Instance.SwitchScreens( EScreenType.TapToStart );
	}
}

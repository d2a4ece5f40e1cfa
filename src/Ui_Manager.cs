using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sfs2X.Core;
using UnityEngine.Purchasing;
using Sfs2X.Requests;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests.Buddylist;


public partial class Ui_Manager : MonoBehaviour { 

	/// <summary>
	/// Fades the full-screen overlay in, swaps main and shop while the overlay is opaque, then
	/// fades it out, so the swap is never seen. Mathf.Lerp clamps t, so overshooting 1 on the last
	/// frame still lands exactly on 0 or 1.
	/// </summary>
	public IEnumerator FromMainUITransitionToShopUI()
	{
		animation_Gui.SetCanvas(true);
		animation_Gui.thisCanvasGroup.alpha = 0; // gui transition
		float t = 0;
		float timeIn = 0.3f;

		while (t < 1)
		{
			// At 60 fps each step adds about 0.0167/0.3 ≈ 0.056, so each half takes about 18
			// frames. The fade follows real frame time, not a frame count.
			t += Time.deltaTime/timeIn; // gui transition
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0,1,t);
			yield return null;
		}


		main_Gui.SetCanvas(false);
		shop_Gui.SetCanvas(true);

		level_Manager.SetMenuGOs(false);
		level_Manager.SetShopGOs(true);

		t = 0;

		while (t < 1)
		{
			t += Time.deltaTime/timeIn; // gui transition
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1,0,t);
			yield return null;
		}

		animation_Gui.SetCanvas(false);
		// The open-screen state changes only after the fade-out ends. Unlike the army transitions,
		// this one never sets Between, so the previous state holds for the whole fade.
		SetWhichGuiIsOpen(WhichGuiIsOpen.Shop_Gui);
	}

	public IEnumerator FromShopUITransitionToMainUI()
	{
		animation_Gui.SetCanvas(true);
		animation_Gui.thisCanvasGroup.alpha = 0; // gui transition
		float t = 0;
		float timeIn = 0.3f;
		
		while (t < 1)
		{
			t += Time.deltaTime/timeIn; // gui transition
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0,1,t);
			yield return null;
		}
		
		
		main_Gui.SetCanvas(true);
		shop_Gui.SetCanvas(false);

		level_Manager.SetMenuGOs(true);
		level_Manager.SetShopGOs(false);
		
		t = 0;
		
		while (t < 1)
		{
			t += Time.deltaTime/timeIn; // gui transition
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1,0,t);
			yield return null;
		}
		
		animation_Gui.SetCanvas(false);
		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
	}

	/// <summary>
	/// Ends on plain white whatever colour the image had before. The whole flash lasts about 0.3 s.
	/// </summary>
	public IEnumerator FlashImageRed(Image tempImage)
	{
		Color startColor = Color.white;
		Color targetColor = Color.red;
		float t = 0;
		float timeIn = 0.15f;

		while (t < 1)
		{
			t += Time.deltaTime / timeIn;
			tempImage.color = Color.Lerp(startColor, targetColor, t);
			yield return null;
		}

		t = 0;

		while (t < 1)
		{
			t += Time.deltaTime / timeIn;
			tempImage.color = Color.Lerp(targetColor, startColor, t);
			yield return null;
		}
	}


	public IEnumerator FromMainUITransitionToSetUpArmyUI()
	{
		// Between is set before any fading and holds until the fade-out ends. Code that reads the
		// open screen sees no real screen while the overlay is up.
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);
		animation_Gui.SetCanvas(true); // gui transition
		animation_Gui.thisCanvasGroup.alpha = 0; // gui transition
		float t = 0;
		float timeIn = 0.25f;
		
		while (t < 1)
		{
			
			t += Time.deltaTime / timeIn; // gui transition
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0, 1, t);
			yield return null;
		}

		main_Gui.SetCanvas(false);
		upgradeStatsValues_Gui.SetCanvas(true);

		level_Manager.SetMenuTroops(false);


		t = 0;
		
		while (t < 1)
		{
			t += Time.deltaTime / timeIn; // gui transition
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0, t);
			yield return null;
		}
		
		animation_Gui.SetCanvas(false);
		SetWhichGuiIsOpen(WhichGuiIsOpen.UpgradeStatsValues_Gui);
	}

	public IEnumerator FromSetUpArmyUITransitionToMainUI()
	{	
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);
		animation_Gui.SetCanvas(true);
		animation_Gui.thisCanvasGroup.alpha = 0; // gui transition

		
		float t = 0;
		float timeIn = 0.25f;
		
		while (t < 1)
		{
			
			t += Time.deltaTime / timeIn; // gui transition
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0, 1, t);
			yield return null;
		}

		upgradeStatsValues_Gui.SetCanvas(false);
		main_Gui.SetCanvas(true);

		level_Manager.SetMenuTroops(true);
		t = 0;
		
		while (t < 1)
		{
			t += Time.deltaTime / timeIn; // gui transition
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0, t);
			yield return null;
		}
		
		animation_Gui.SetCanvas(false);
		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
	}

	/// <summary>
	/// Works like FlashImageRed, but the colours come from upgradeStatsValues_Gui. The image is
	/// left at failBuyStart.
	/// </summary>
	public IEnumerator FlashFailBuy(Image tempImage)
	{
		Color startColor = upgradeStatsValues_Gui.failBuyStart;
		Color targetColor = upgradeStatsValues_Gui.failBuyTarget;
		float t = 0;
		float timeIn = 0.15f;

		while (t < 1)
		{
			t += Time.deltaTime / timeIn;
			tempImage.color = Color.Lerp(startColor, targetColor, t);
			yield return null;
		}

		t = 0;

		while (t < 1)
		{
			t += Time.deltaTime / timeIn;
			tempImage.color = Color.Lerp(targetColor, startColor, t);
			yield return null;
		}
	}



	public IEnumerator FromMainUITransitionToMultiplayerConnectUI()
	{
		animation_Gui.SetCanvas(true); // gui transition
		animation_Gui.thisCanvasGroup.alpha = 0; // gui transition
		float t = 0;
		float timeIn = 0.25f;
		
		while (t < 1)
		{
			
			t += Time.deltaTime / timeIn; // gui transition
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0, 1, t);
			yield return null;
		}
		
		main_Gui.SetCanvas(false);
		multiplayerConnect_Gui.SetCanvas(true);


		t = 0;
		
		while (t < 1)
		{
			t += Time.deltaTime / timeIn; // gui transition
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0, t);
			yield return null;
		}
		
		animation_Gui.SetCanvas(false);
		SetWhichGuiIsOpen(WhichGuiIsOpen.MultiplayerConnect_Gui);
	}

	public IEnumerator FromMultiplayerConnectUITransitionToMainUI()
	{
		animation_Gui.SetCanvas(true); // gui transition
		animation_Gui.thisCanvasGroup.alpha = 0; // gui transition
		float t = 0;
		float timeIn = 0.25f;
		
		while (t < 1)
		{
			
			t += Time.deltaTime / timeIn; // gui transition
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0, 1, t);
			yield return null;
		}
		
		main_Gui.SetCanvas(true);
		multiplayerConnect_Gui.SetCanvas(false);
		
		t = 0;
		
		while (t < 1)
		{
			t += Time.deltaTime / timeIn; // gui transition
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0, t);
			yield return null;
		}
		
		animation_Gui.SetCanvas(false);
		
		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
	}

	/// <summary>
	/// Never ends on its own and checks once per second. The reward unlocks 24 hours after
	/// referenceTime, measured in local DateTime.Now, so a change to the device clock moves it.
	/// </summary>
	public IEnumerator CountRewardTime()
	{
		WaitForSeconds wait = new WaitForSeconds(1f);

		while (true)
		{
			currentDate = DateTime.Now;
			difference = currentDate.Subtract(referenceTime);

			if (difference.TotalHours >= 24)
			{
				// The activeSelf check means the panels are hidden only once. After that, later
				// ticks past 24 hours do nothing.
				if (multiplayerConnect_Gui.counterPanel.activeSelf)
				{
					SetRewardPanels(false);
				}
			}
			else
			{
				SetCounterTimeText();
			}

			yield return wait;
		}
	}

    public IEnumerator FromGameOverUIToPlayAgain()
	{
		animation_Gui.SetCanvas(true);
		animation_Gui.thisCanvasGroup.alpha = 0; // gui transition
		float t = 0;
		float timeIn = 0.25f;

		while (t < 1)
		{
			t += Time.deltaTime/timeIn; // gui transition
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0,1,t);
			yield return null;
		}


		gameOver_Gui.SetCanvas(false);

		// Runs while the overlay is opaque. The army panel is opened before ResetEverything and
		// Restart_GameMode, and all of it happens out of sight.
		OpenSetUpArmyPanel();

		gc.ResetEverything();

		Restart_GameMode();

		t = 0;

		while (t < 1)
		{
			t += Time.deltaTime/timeIn; // gui transition
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1,0,t);
			yield return null;
		}

		animation_Gui.SetCanvas(false);


		SetWhichGuiIsOpen(WhichGuiIsOpen.SetUpArmy_Gui);
	}

	/// <summary>
	/// Loops for the life of the coroutine. Each waitTimeAnimation it shakes the button only while
	/// the game-over canvas is enabled.
	/// </summary>
	public IEnumerator ShakeConsumablesButton()
	{
		while (true)
		{
			if (gameOver_Gui.thisCanvas.enabled)
			{
				float duration = 1f;
				// Shakes for 1 s, up to 8 units on x and y, with 10 vibrations and 90° randomness.
				// If waitTimeAnimation is shorter than 1 s, a new shake starts before the last one
				// ends.
				gameOver_Gui.consumables_Btn.transform.DOShakePosition(duration, new Vector3(8f, 8f, 0f), 10, 90f, false, false).SetEase(Ease.OutCirc);
			}

			yield return waitTimeAnimation;
		}
	}

	public IEnumerator FromMainUITransitionToLeaderBoardUI()
	{
		animation_Gui.SetCanvas(true); // gui transition
		animation_Gui.thisCanvasGroup.alpha = 0; // gui transition
		// The loading panel is shown and the names panel hidden before connecting. The leaderboard
		// canvas therefore first appears in its loading state.
		leaderBoard_Gui.loadingPanel.SetActive(true);
		leaderBoard_Gui.namesPanel.SetActive(false);

		// Connecting starts before the fade, so it runs during the transition instead of after it.
		leadeboardConnection.Connect();

		float t = 0;
		float timeIn = 0.25f;
		
		while (t < 1)
		{
			
			t += Time.deltaTime / timeIn; // gui transition
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0, 1, t);
			yield return null;
		}
		
		main_Gui.SetCanvas(false);
		leaderBoard_Gui.SetCanvas(true);

		level_Manager.SetMenuTroops(false);

		t = 0;
		
		while (t < 1)
		{
			t += Time.deltaTime / timeIn; // gui transition
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0, t);
			yield return null;
		}
		
		animation_Gui.SetCanvas(false);

		SetWhichGuiIsOpen(WhichGuiIsOpen.LeaderBoard_Gui);
	}

	public IEnumerator FromLeaderBoardUITransitionToMainUI()
	{
		animation_Gui.SetCanvas(true); // gui transition
		animation_Gui.thisCanvasGroup.alpha = 0; // gui transition
		float t = 0;
		float timeIn = 0.25f;
		
		while (t < 1)
		{
			
			t += Time.deltaTime / timeIn; // gui transition
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0, 1, t);
			yield return null;
		}
		
		main_Gui.SetCanvas(true);
		leaderBoard_Gui.SetCanvas(false);


		level_Manager.SetMenuTroops(true);
		
		t = 0;
		
		while (t < 1)
		{
			t += Time.deltaTime / timeIn; // gui transition
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0, t);
			yield return null;
		}
		
		animation_Gui.SetCanvas(false);
		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
	}
}

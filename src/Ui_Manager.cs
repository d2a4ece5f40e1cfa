/*
 * Switches the game's menu screens behind a full-screen fade overlay and runs two timers that
 * repeat for as long as the component exists. Each public Open/Close method starts a coroutine
 * that fades animation_Gui in, swaps which canvases and level objects are active while the overlay
 * hides the change, fades it out and then records the new screen in whichGuiIsOpen. Start reads
 * the last reward time from PlayerPrefs and starts a once-per-second countdown that shows either
 * the timer or the reward panel. It also starts a loop that shakes the consumables button every
 * two seconds while the game-over canvas is enabled.
 */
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

	public FeaturesManager featuresManager;
	public Level_Manager level_Manager;
	public GameController gc;
	public LeadeboardConnection leadeboardConnection;

	public Main_Gui main_Gui;
	public Base_Gui settings_Gui;
	public Base_Gui inApp_Gui;
	public Base_Gui inAppSpecial_Gui;
	public Base_Gui setUpArmy_Gui;
	public Base_Gui game_Gui;
	public Base_Gui shop_Gui;
	public UpgradeStatsValues_Gui upgradeStatsValues_Gui;
	public MultiplayerConnect_Gui multiplayerConnect_Gui;
	public GameOver_Gui gameOver_Gui;
	public Base_Gui pause_Gui;
	public LeaderBoard_Gui leaderBoard_Gui;
	public Base_Gui message_Gui;
	public Base_Gui toastCustom_Gui;
	public Base_Gui animation_Gui;
	public Loading_Gui loading_Gui;

	public WhichGuiIsOpen whichGuiIsOpen;
	public bool multiplayerStarted;

	PackagesManager packagesManager;
	WaitForSeconds waitInfoAnimation = new WaitForSeconds(0.25f);
	/// <summary>
	/// Period between consumables-button shakes, cached once so each loop pass does not allocate a
	/// new wait object.
	/// </summary>
	WaitForSeconds waitTimeAnimation = new WaitForSeconds(2f);
	// When the daily reward was last taken; it is ready again 24 hours later.
	DateTime referenceTime;
	/// <summary>
	/// Refreshed each second by CountRewardTime; SetCounterTimeText reads it, so it must be set
	/// before that call.
	/// </summary>
	DateTime currentDate;
	TimeSpan difference;

	/// <summary>
	/// Looks up the PackagesManager by tag; if no object has the tag, packagesManager stays null.
	/// </summary>
	void Awake()
	{
		GameObject packagesGO = GameObject.FindWithTag("PackagesManager");

		if (packagesGO != null)
		{
			packagesManager = packagesGO.GetComponent<PackagesManager>();
		}
	}

	void Start()
	{
		// RewardTime holds a DateTime.ToBinary value as text. The default "0" gives
		// DateTime.MinValue, so more than 24 hours have passed and the reward shows as ready at
		// once. A non-numeric string makes Convert.ToInt64 throw.
		referenceTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("RewardTime", "0")));

		// All three coroutines run side by side; the two loops shown below never end on their own.
		StartCoroutine(LoadingFadeCoroutine());
		StartCoroutine(CountRewardTime());
		StartCoroutine(ShakeConsumablesButton());
	}

	public void OpenShop()
	{
		StartCoroutine(FromMainUITransitionToShopUI());
	}

	public void CloseShop()
	{
		StartCoroutine(FromShopUITransitionToMainUI());
	}

	public void OpenUpgradeStats()
	{
		StartCoroutine(FromMainUITransitionToUpgradeStatsValuesUI());
	}

	public void CloseUpgradeStats()
	{
		StartCoroutine(FromUpgradeStatsValuesUITransitionToMainUI());
	}

	public void OpenMultiplayerConnect()
	{
		StartCoroutine(FromMainUITransitionToMultiplayerConnectUI());
	}

	public void CloseMultiplayerConnect()
	{
		StartCoroutine(FromMultiplayerConnectUITransitionToMainUI());
	}

	public void OpenLeaderBoard()
	{
		StartCoroutine(FromMainUITransitionToLeaderBoardUI());
	}

	public void CloseLeaderBoard()
	{
		StartCoroutine(FromLeaderBoardUITransitionToMainUI());
	}

	public void OpenSetUpArmy()
	{
		StartCoroutine(SetUpArmyOpenCoroutine());
	}

	public void CloseSetUpArmy()
	{
		StartCoroutine(SetUpArmyCloseCoroutine());
	}

	public void OpenSettings()
	{
		StartCoroutine(SettingsOpenCoroutine());
	}

	public void CloseSettings()
	{
		StartCoroutine(SettingsCloseCoroutine());
	}

	public void OpenInApp()
	{
		StartCoroutine(InAppOpenCoroutine());
	}

	public void CloseInApp()
	{
		StartCoroutine(InAppCloseCoroutine());
	}

	public void OpenInAppSpecial()
	{
		StartCoroutine(InAppSpecialOpenCoroutine());
	}

	public void CloseInAppSpecial()
	{
		StartCoroutine(InAppSpecialCloseCoroutine());
	}

	public void PlayAgain()
	{
		StartCoroutine(FromGameOverUIToPlayAgain());
	}

	public void StartMultiplayer()
	{
		StartCoroutine(MultiplayerStartCoroutine());
	}

	public void OpenInfoPanel(Transform card)
	{
		StartCoroutine(InfoPanelCoroutine(card, true));
	}

	public void CloseInfoPanel(Transform card)
	{
		StartCoroutine(InfoPanelCoroutine(card, false));
	}


	/// <summary>
	/// Transitions call this only after their final fade, so the recorded screen changes once the
	/// new screen is fully visible.
	/// </summary>
	public void SetWhichGuiIsOpen(WhichGuiIsOpen state)
	{
		whichGuiIsOpen = state;
	}

	void OpenSetUpArmyPanel()
	{
		setUpArmy_Gui.SetCanvas(true);
	}

	void CloseSetUpArmyPanel()
	{
		setUpArmy_Gui.SetCanvas(false);
	}

	// The battlefield stands behind the army panel until the panel closes.
	void SetUpArmyPanel()
	{
		level_Manager.SetLevelDesign(LevelDesign.Battlefield);
	}

	void ChangeCamera(CustomCameraType cameraType)
	{
		// The setup camera is enabled only for the Setup type; any other value turns it off.
		level_Manager.setupCamera.enabled = cameraType == CustomCameraType.Setup;
	}

	void EpicLevelsBtnsLogic()
	{
		// Buttons are unlocked in order from the first. With a stored value of 3 and five buttons,
		// indices 0 to 2 are interactable and 3 to 4 are not. The default of 1 leaves only the
		// first button usable.
		int unlocked = PlayerPrefs.GetInt("EpicLevelsUnlocked", 1);

		for (int i = 0; i < main_Gui.epicLevels_Btns.Length; i++)
		{
			main_Gui.epicLevels_Btns[i].interactable = i < unlocked;
		}
	}

	/// <summary>
	/// Hides the army setup panel before showing the in-game canvas.
	/// </summary>
	void StartGame()
	{
		CloseSetUpArmyPanel();
		game_Gui.SetCanvas(true);
	}

	/// <summary>
	/// Returns from play to setup by hiding the game canvas, putting the battlefield back and
	/// turning the setup camera on.
	/// </summary>
	void Restart_GameMode()
	{
		game_Gui.SetCanvas(false);
		SetUpArmyPanel();
		ChangeCamera(CustomCameraType.Setup);
	}

	void RequestAds()
	{
		featuresManager.alManager.RequestAd();
	}

	/// <summary>
	/// True shows the countdown and hides the reward panel; false does the reverse.
	/// </summary>
	void SetRewardPanels(bool state)
	{
		multiplayerConnect_Gui.counterPanel.SetActive(state);
		multiplayerConnect_Gui.rewardPanel.SetActive(!state);
	}

	// Time left until the reward, as hh:mm:ss.
	void SetCounterTimeText()
	{
		// Remaining time is the reward time plus 24 hours minus now. For example, reward taken at
		// 10:00 and checked at 15:30 gives 18:30:00.
		multiplayerConnect_Gui.counterTime_Txt.text = referenceTime.AddHours(24).Subtract(currentDate).ToString(@"hh\:mm\:ss");
	}

	/// <summary>
	/// Each fade adds deltaTime/timeIn to t, so it takes about timeIn seconds. At 60 fps and 0.3 s
	/// that is about 18 frames. Mathf.Lerp clamps t, so the last frame lands exactly on alpha 1 or
	/// 0.
	/// </summary>
	public IEnumerator FromMainUITransitionToShopUI()
	{
		animation_Gui.SetCanvas(true);
		animation_Gui.thisCanvasGroup.alpha = 0;
		float t = 0;
		float timeIn = 0.3f;

		while (t < 1)
		{
			t += Time.deltaTime/timeIn;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0,1,t);
			yield return null;
		}


		// The screens are swapped only while the overlay is fully opaque, so the player never sees
		// both canvases at once.
		main_Gui.SetCanvas(false);
		shop_Gui.SetCanvas(true);

		// The 3D menu objects are hidden and the shop objects shown, matching the canvas swap.
		level_Manager.SetMenuGOs(false);
		level_Manager.SetShopGOs(true);

		t = 0;

		while (t < 1)
		{
			t += Time.deltaTime/timeIn;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1,0,t);
			yield return null;
		}

		animation_Gui.SetCanvas(false);
		SetWhichGuiIsOpen(WhichGuiIsOpen.Shop_Gui);
	}

	public IEnumerator FromShopUITransitionToMainUI()
	{
		animation_Gui.SetCanvas(true);
		animation_Gui.thisCanvasGroup.alpha = 0;
		float t = 0;
		float timeIn = 0.3f;
		
		while (t < 1)
		{
			t += Time.deltaTime/timeIn;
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
			t += Time.deltaTime/timeIn;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1,0,t);
			yield return null;
		}
		
		animation_Gui.SetCanvas(false);
		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
	}

	/// <summary>
	/// Fades the image to red and back over 0.15 s each way. The image always ends plain white,
	/// whatever color it had before.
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


	public IEnumerator FromMainUITransitionToUpgradeStatsValuesUI()
	{
		// Unlike the shop transitions, this one marks the state as Between for the whole fade and
		// sets the final state only at the end.
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);
		animation_Gui.SetCanvas(true);
		animation_Gui.thisCanvasGroup.alpha = 0;
		float t = 0;
		float timeIn = 0.25f;
		
		while (t < 1)
		{
			
			t += Time.deltaTime / timeIn;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0, 1, t);
			yield return null;
		}

		main_Gui.SetCanvas(false);
		upgradeStatsValues_Gui.SetCanvas(true);

		// The menu troops are hidden while the upgrade screen is shown; the reverse transition
		// shows them again.
		level_Manager.SetMenuTroops(false);


		t = 0;
		
		while (t < 1)
		{
			t += Time.deltaTime / timeIn;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0, t);
			yield return null;
		}
		
		animation_Gui.SetCanvas(false);
		SetWhichGuiIsOpen(WhichGuiIsOpen.UpgradeStatsValues_Gui);
	}

	public IEnumerator FromUpgradeStatsValuesUITransitionToMainUI()
	{	
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);
		animation_Gui.SetCanvas(true);
		animation_Gui.thisCanvasGroup.alpha = 0;

		
		float t = 0;
		float timeIn = 0.25f;
		
		while (t < 1)
		{
			
			t += Time.deltaTime / timeIn;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0, 1, t);
			yield return null;
		}

		upgradeStatsValues_Gui.SetCanvas(false);
		main_Gui.SetCanvas(true);

		level_Manager.SetMenuTroops(true);
		t = 0;
		
		while (t < 1)
		{
			t += Time.deltaTime / timeIn;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0, t);
			yield return null;
		}
		
		animation_Gui.SetCanvas(false);
		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
	}

	/// <summary>
	/// Same two-step flash as FlashImageRed, but uses the fail colors set on the upgrade screen,
	/// and the image ends on the start color.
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
		animation_Gui.SetCanvas(true);
		animation_Gui.thisCanvasGroup.alpha = 0;
		float t = 0;
		float timeIn = 0.25f;
		
		while (t < 1)
		{
			
			t += Time.deltaTime / timeIn;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0, 1, t);
			yield return null;
		}
		
		main_Gui.SetCanvas(false);
		multiplayerConnect_Gui.SetCanvas(true);


		t = 0;
		
		while (t < 1)
		{
			t += Time.deltaTime / timeIn;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0, t);
			yield return null;
		}
		
		animation_Gui.SetCanvas(false);
		SetWhichGuiIsOpen(WhichGuiIsOpen.MultiplayerConnect_Gui);
	}

	public IEnumerator FromMultiplayerConnectUITransitionToMainUI()
	{
		animation_Gui.SetCanvas(true);
		animation_Gui.thisCanvasGroup.alpha = 0;
		float t = 0;
		float timeIn = 0.25f;
		
		while (t < 1)
		{
			
			t += Time.deltaTime / timeIn;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0, 1, t);
			yield return null;
		}
		
		main_Gui.SetCanvas(true);
		multiplayerConnect_Gui.SetCanvas(false);
		
		t = 0;
		
		while (t < 1)
		{
			t += Time.deltaTime / timeIn;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0, t);
			yield return null;
		}
		
		animation_Gui.SetCanvas(false);
		
		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
	}

	/// <summary>
	/// Ticks once per second. When 24 hours or more have passed since referenceTime, it swaps to
	/// the reward panel. The activeSelf check makes that swap run once rather than on every tick.
	/// Before that, it only refreshes the countdown text.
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

    /// <summary>
    /// While the overlay is opaque, it hides game over, shows the setup panel, resets the game
    /// through gc and restores the battlefield and setup camera. The fade-out then shows the player
    /// a ready setup screen.
    /// </summary>
    public IEnumerator FromGameOverUIToPlayAgain()
	{
		animation_Gui.SetCanvas(true);
		animation_Gui.thisCanvasGroup.alpha = 0;
		float t = 0;
		float timeIn = 0.25f;

		while (t < 1)
		{
			t += Time.deltaTime/timeIn;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0,1,t);
			yield return null;
		}


		gameOver_Gui.SetCanvas(false);

		OpenSetUpArmyPanel();

		// The reset runs after the setup panel is open and before Restart_GameMode, so the level
		// is rebuilt underneath the opaque overlay.
		gc.ResetEverything();

		Restart_GameMode();

		t = 0;

		while (t < 1)
		{
			t += Time.deltaTime/timeIn;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1,0,t);
			yield return null;
		}

		animation_Gui.SetCanvas(false);


		SetWhichGuiIsOpen(WhichGuiIsOpen.SetUpArmy_Gui);
	}

	/// <summary>
	/// Checks every two seconds and shakes for one second, so shakes never overlap. Strength is 8
	/// on x and y and 0 on z, with vibrato 10, randomness 90, and no snapping or fade-out.
	/// </summary>
	public IEnumerator ShakeConsumablesButton()
	{
		while (true)
		{
			// The canvas's enabled flag, not the GameObject, decides whether the button shakes.
			if (gameOver_Gui.thisCanvas.enabled)
			{
				float duration = 1f;
				gameOver_Gui.consumables_Btn.transform.DOShakePosition(duration, new Vector3(8f, 8f, 0f), 10, 90f, false, false).SetEase(Ease.OutCirc);
			}

			yield return waitTimeAnimation;
		}
	}

	/// <summary>
	/// The leaderboard opens in its loading state, with the loading panel shown and the names
	/// hidden, and the connection starts before the fade. The request can then run while the
	/// overlay animates.
	/// </summary>
	public IEnumerator FromMainUITransitionToLeaderBoardUI()
	{
		animation_Gui.SetCanvas(true);
		animation_Gui.thisCanvasGroup.alpha = 0;
		leaderBoard_Gui.loadingPanel.SetActive(true);
		leaderBoard_Gui.namesPanel.SetActive(false);

		leadeboardConnection.Connect();

		float t = 0;
		float timeIn = 0.25f;
		
		while (t < 1)
		{
			
			t += Time.deltaTime / timeIn;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0, 1, t);
			yield return null;
		}
		
		main_Gui.SetCanvas(false);
		leaderBoard_Gui.SetCanvas(true);

		level_Manager.SetMenuTroops(false);

		t = 0;
		
		while (t < 1)
		{
			t += Time.deltaTime / timeIn;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0, t);
			yield return null;
		}
		
		animation_Gui.SetCanvas(false);

		SetWhichGuiIsOpen(WhichGuiIsOpen.LeaderBoard_Gui);
	}

	/// <summary>
	/// Only swaps the canvases back and shows the menu troops again; the loading and names panels
	/// are left as they were.
	/// </summary>
	public IEnumerator FromLeaderBoardUITransitionToMainUI()
	{
		animation_Gui.SetCanvas(true);
		animation_Gui.thisCanvasGroup.alpha = 0;
		float t = 0;
		float timeIn = 0.25f;
		
		while (t < 1)
		{
			
			t += Time.deltaTime / timeIn;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0, 1, t);
			yield return null;
		}
		
		main_Gui.SetCanvas(true);
		leaderBoard_Gui.SetCanvas(false);


		level_Manager.SetMenuTroops(true);
		
		t = 0;
		
		while (t < 1)
		{
			t += Time.deltaTime / timeIn;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0, t);
			yield return null;
		}
		
		animation_Gui.SetCanvas(false);
		// Closing any sub-screen back to the main menu ends in the CanQuit state.
		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
	}
}

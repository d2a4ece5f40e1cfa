/*
 * Coroutines for screen changes in the menu UI. The loading coroutine holds every panel at zero
 * alpha behind the loading screen for a set delay. It then restores their alpha and disables their
 * canvases, and starts the store-dependent services and a deferred ad request. Each open/close
 * coroutine fades the shared animation_Gui overlay in over 0.25 seconds and swaps canvases, menu
 * objects and camera while the overlay is opaque. It then fades the overlay out and, only at the
 * very end, records the new state through SetWhichGuiIsOpen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Fiber.UI;
using SmartFoxClientAPI;
using SmartFoxClientAPI.Data;
using SmartFoxClientAPI.Requests;
using DG.Tweening;
using UnityEngine.EventSystems;

public partial class Ui_Manager : MonoBehaviour {

	//Hides every menu behind the loading screen while loading, then brings them back closed.
	IEnumerator LoadingFadeCoroutine(){

		// main_Gui is the only menu canvas not disabled after the delay, so the main menu is what
		// remains once loading ends.
		main_Gui.SetCanvas (true);
		loading_Gui.SetCanvas (true);

		settings_Gui.thisCanvasGroup.alpha = 0f;
		inApp_Gui.thisCanvasGroup.alpha = 0f;
		inAppSpecial_Gui.thisCanvasGroup.alpha = 0f;
		setUpArmy_Gui.thisCanvasGroup.alpha = 0f;
		game_Gui.thisCanvasGroup.alpha = 0f;
		shop_Gui.thisCanvasGroup.alpha = 0f;
		upgradeStatsValues_Gui.thisCanvasGroup.alpha = 0f;
		multiplayerConnect_Gui.thisCanvasGroup.alpha = 0f;
		gameOver_Gui.thisCanvasGroup.alpha = 0f;
		pause_Gui.thisCanvasGroup.alpha = 0f;
		leaderBoard_Gui.thisCanvasGroup.alpha = 0f;
		message_Gui.thisCanvasGroup.alpha = 0f;
		toastCustom_Gui.thisCanvasGroup.alpha = 0f;
		animation_Gui.thisCanvasGroup.alpha = 0f;
		loading_Gui.thisCanvasGroup.alpha = 1f;

		// The shop objects stay active while their camera is off during the delay, and the two are
		// reversed once loading finishes.
		level_Manager.ShopGOs.SetActive (true);
		level_Manager.shopCamera.enabled = false;

		yield return new WaitForSeconds (loading_Gui.Loading_Delay);

		// Alpha goes back to 1 before each canvas is disabled, so a later SetCanvas(true) shows
		// the panel fully opaque without any alpha reset.
		settings_Gui.thisCanvasGroup.alpha = 1f;
		inApp_Gui.thisCanvasGroup.alpha = 1f;
		inAppSpecial_Gui.thisCanvasGroup.alpha = 1f;
		setUpArmy_Gui.thisCanvasGroup.alpha = 1f;
		game_Gui.thisCanvasGroup.alpha = 1f;
		shop_Gui.thisCanvasGroup.alpha = 1f;
		upgradeStatsValues_Gui.thisCanvasGroup.alpha = 1f;
		multiplayerConnect_Gui.thisCanvasGroup.alpha = 1f;
		gameOver_Gui.thisCanvasGroup.alpha = 1f;
		pause_Gui.thisCanvasGroup.alpha = 1f;
		leaderBoard_Gui.thisCanvasGroup.alpha = 1f;
		message_Gui.thisCanvasGroup.alpha = 1f;
		toastCustom_Gui.thisCanvasGroup.alpha = 1f;
		animation_Gui.thisCanvasGroup.alpha = 1f;
		loading_Gui.thisCanvasGroup.alpha = 1f;

		settings_Gui.SetCanvas (false);
		inApp_Gui.SetCanvas (false);
		inAppSpecial_Gui.SetCanvas (false);
		setUpArmy_Gui.SetCanvas (false);
		game_Gui.SetCanvas (false);
		shop_Gui.SetCanvas (false);
		upgradeStatsValues_Gui.SetCanvas (false);
		multiplayerConnect_Gui.SetCanvas (false);
		gameOver_Gui.SetCanvas (false);
		pause_Gui.SetCanvas (false);
		leaderBoard_Gui.SetCanvas (false);
		message_Gui.SetCanvas (false);
		toastCustom_Gui.SetCanvas (false);
		animation_Gui.SetCanvas (false);
		loading_Gui.SetCanvas (false);

		level_Manager.ShopGOs.SetActive (false);
		level_Manager.shopCamera.enabled = true;
		level_Manager.shopCamera.gameObject.AddComponent<AudioListener> ();

		// Services start only when an object tagged PackagesManager exists and the store is Google
		// or IOS; other stores skip this step.
		if (GameObject.FindWithTag ("PackagesManager") != null) {

			if (packagesManager.whichStore == App_Stores.Google || packagesManager.whichStore == App_Stores.IOS) {

				featuresManager.alManager.Begin ();
			}
		}

		// Invoke looks up RequestAds by name on this component and runs it one second later in
		// scaled time.
		Invoke ("RequestAds", 1f);
	}

	//Multiplayer begins after a short delay.
	IEnumerator MultiplayerStartCoroutine(){

		// The flag is set before the wait, so it already reads true during the one-second gap
		// before StartGame.
		multiplayerStarted = true;

		yield return new WaitForSeconds (1f);

		StartGame ();
	}

	/// <summary>
	/// Opens the army setup screen; the Between state marks the transition as in progress until the
	/// final SetWhichGuiIsOpen.
	/// </summary>
	IEnumerator SetUpArmyOpenCoroutine(){

		SetWhichGuiIsOpen (WhichGuiIsOpen.Between);
		animation_Gui.SetCanvas (true);
		animation_Gui.thisCanvasGroup.alpha = 0f;

		float _time = 0f;
		float _duration = 0.25f;

		// Each frame adds deltaTime/0.25, so the loop ends after about 0.25 seconds; at 60 fps a
		// step is about 0.067 and takes roughly 15 frames. Mathf.Lerp clamps t, so an overshoot
		// past 1 still gives alpha exactly 1. The loop relies on scaled time and only advances
		// while Time.timeScale is above zero.
		while (_time < 1f) {

			_time += Time.deltaTime / _duration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0f, 1f, _time);
			yield return null;
		}

		// These swaps run while the overlay is fully opaque, which hides the change of canvas,
		// menu objects and camera.
		main_Gui.SetCanvas (false);
		level_Manager.SetMenuGOs (false);
		SetUpArmyPanel ();
		OpenSetUpArmyPanel ();
		ChangeCamera (CustomCameraType.Setup);

		// The counter is reset so the fade-out starts from a fully opaque overlay.
		_time = 0f;

		while (_time < 1f) {

			_time += Time.deltaTime / _duration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1f, 0f, _time);
			yield return null;
		}

		animation_Gui.SetCanvas (false);
		// The final state is set only after the overlay canvas is off.
		SetWhichGuiIsOpen (WhichGuiIsOpen.SetUpArmy_Gui);
	}

	/// <summary>
	/// Mirrors the setup-open coroutine, returning to the main menu with the same two fades.
	/// </summary>
	IEnumerator SetUpArmyCloseCoroutine(){

		SetWhichGuiIsOpen (WhichGuiIsOpen.Between);
		animation_Gui.SetCanvas (true);
		animation_Gui.thisCanvasGroup.alpha = 0f;

		float _time = 0f;
		float _duration = 0.25f;

		while (_time < 1f) {

			_time += Time.deltaTime / _duration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0f, 1f, _time);
			yield return null;
		}

		main_Gui.SetCanvas (true);
		level_Manager.SetMenuGOs (true);
		// Leaving setup resets the level design to None and refreshes the epic level buttons
		// before the camera returns to Nothing.
		level_Manager.SetLevelDesign (LevelDesign.None);
		EpicLevelsBtnsLogic ();
		CloseSetUpArmyPanel ();
		ChangeCamera (CustomCameraType.Nothing);

		_time = 0f;

		while (_time < 1f) {

			_time += Time.deltaTime / _duration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1f, 0f, _time);
			yield return null;
		}

		animation_Gui.SetCanvas (false);
		// CanQuit is the state set whenever a coroutine here returns to the main menu.
		SetWhichGuiIsOpen (WhichGuiIsOpen.CanQuit);
	}

	/// <summary>
	/// Unlike the other panel coroutines, the settings pair does not set Between first, so the
	/// previous state stays in effect during the fades.
	/// </summary>
	IEnumerator SettingsOpenCoroutine(){

		animation_Gui.SetCanvas (true);
		animation_Gui.thisCanvasGroup.alpha = 0f;

		float _time = 0f;
		float _duration = 0.25f;

		while (_time < 1f) {

			_time += Time.deltaTime / _duration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0f, 1f, _time);
			yield return null;
		}

		main_Gui.SetCanvas (false);
		settings_Gui.SetCanvas (true);
		// The menu troops are hidden while a side panel covers the main menu and shown again on
		// return.
		level_Manager.SetMenuTroops (false);

		_time = 0f;

		while (_time < 1f) {

			_time += Time.deltaTime / _duration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1f, 0f, _time);
			yield return null;
		}

		animation_Gui.SetCanvas (false);
		SetWhichGuiIsOpen (WhichGuiIsOpen.Settings_Gui);
	}

	/// <summary>
	/// Reverses SettingsOpenCoroutine with the same overlay fades.
	/// </summary>
	IEnumerator SettingsCloseCoroutine(){

		animation_Gui.SetCanvas (true);
		animation_Gui.thisCanvasGroup.alpha = 0f;

		float _time = 0f;
		float _duration = 0.25f;

		while (_time < 1f) {

			_time += Time.deltaTime / _duration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0f, 1f, _time);
			yield return null;
		}

		main_Gui.SetCanvas (true);
		settings_Gui.SetCanvas (false);
		level_Manager.SetMenuTroops (true);

		_time = 0f;

		while (_time < 1f) {

			_time += Time.deltaTime / _duration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1f, 0f, _time);
			yield return null;
		}

		animation_Gui.SetCanvas (false);
		SetWhichGuiIsOpen (WhichGuiIsOpen.CanQuit);
	}

	/// <summary>
	/// Opens the in-app panel with the same fade-swap-fade sequence as setup.
	/// </summary>
	IEnumerator InAppOpenCoroutine(){

		SetWhichGuiIsOpen (WhichGuiIsOpen.Between);
		animation_Gui.SetCanvas (true);
		animation_Gui.thisCanvasGroup.alpha = 0f;

		float _time = 0f;
		float _duration = 0.25f;

		while (_time < 1f) {

			_time += Time.deltaTime / _duration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0f, 1f, _time);
			yield return null;
		}

		main_Gui.SetCanvas (false);
		inApp_Gui.SetCanvas (true);
		level_Manager.SetMenuTroops (false);

		_time = 0f;

		while (_time < 1f) {

			_time += Time.deltaTime / _duration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1f, 0f, _time);
			yield return null;
		}

		animation_Gui.SetCanvas (false);
		SetWhichGuiIsOpen (WhichGuiIsOpen.InApp_Gui);
	}

	/// <summary>
	/// Closes the in-app panel and brings back the main canvas and the menu troops.
	/// </summary>
	IEnumerator InAppCloseCoroutine(){

		SetWhichGuiIsOpen (WhichGuiIsOpen.Between);
		animation_Gui.SetCanvas (true);
		animation_Gui.thisCanvasGroup.alpha = 0f;

		float _time = 0f;
		float _duration = 0.25f;

		while (_time < 1f) {

			_time += Time.deltaTime / _duration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0f, 1f, _time);
			yield return null;
		}

		main_Gui.SetCanvas (true);
		inApp_Gui.SetCanvas (false);
		level_Manager.SetMenuTroops (true);

		_time = 0f;

		while (_time < 1f) {

			_time += Time.deltaTime / _duration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1f, 0f, _time);
			yield return null;
		}

		animation_Gui.SetCanvas (false);
		SetWhichGuiIsOpen (WhichGuiIsOpen.CanQuit);
	}

	//Switches between the main and the info panel once the animation is done.
	IEnumerator InfoPanelCoroutine(Transform tempTransform, bool openState){

		yield return waitInfoAnimation;

		// Transform.Find with a plain name searches only direct children, so both panels must be
		// immediate children of tempTransform.
		tempTransform.Find ("Main_Panel").gameObject.SetActive (!openState);
		tempTransform.Find ("Info_Panel").gameObject.SetActive (openState);
	}

	/// <summary>
	/// Same sequence as InAppOpenCoroutine, applied to the special in-app canvas.
	/// </summary>
	IEnumerator InAppSpecialOpenCoroutine(){

		SetWhichGuiIsOpen (WhichGuiIsOpen.Between);
		animation_Gui.SetCanvas (true);
		animation_Gui.thisCanvasGroup.alpha = 0f;

		float _time = 0f;
		float _duration = 0.25f;

		while (_time < 1f) {

			_time += Time.deltaTime / _duration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0f, 1f, _time);
			yield return null;
		}

		main_Gui.SetCanvas (false);
		inAppSpecial_Gui.SetCanvas (true);
		level_Manager.SetMenuTroops (false);

		_time = 0f;

		while (_time < 1f) {

			_time += Time.deltaTime / _duration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1f, 0f, _time);
			yield return null;
		}

		animation_Gui.SetCanvas (false);
		SetWhichGuiIsOpen (WhichGuiIsOpen.InAppSpecial_Gui);
	}

	/// <summary>
	/// Closes the special in-app panel and ends in the CanQuit state like the other close
	/// coroutines.
	/// </summary>
	IEnumerator InAppSpecialCloseCoroutine(){

		SetWhichGuiIsOpen (WhichGuiIsOpen.Between);
		animation_Gui.SetCanvas (true);
		animation_Gui.thisCanvasGroup.alpha = 0f;

		float _time = 0f;
		float _duration = 0.25f;

		while (_time < 1f) {

			_time += Time.deltaTime / _duration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (0f, 1f, _time);
			yield return null;
		}

		main_Gui.SetCanvas (true);
		inAppSpecial_Gui.SetCanvas (false);
		level_Manager.SetMenuTroops (true);

		_time = 0f;

		while (_time < 1f) {

			_time += Time.deltaTime / _duration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp (1f, 0f, _time);
			yield return null;
		}

		animation_Gui.SetCanvas (false);
		SetWhichGuiIsOpen (WhichGuiIsOpen.CanQuit);
	}
}

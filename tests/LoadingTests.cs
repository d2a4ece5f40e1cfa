/*
 * Checks the start of the game. During the 1.5-second Loading_Delay that Build sets, the loading
 * screen is fully shown, every other screen but main is faded out, the shop objects are on and the
 * shop camera is off. Afterwards only the main screen is on. It also checks which store setting
 * leads to ads being served, and that none come before 2 seconds have run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadingTests
{
	[Fact]
	public void LoadingHidesEveryScreenBehindTheLoadingScreenThenBringsThemBackClosed()
	{
		Ui_Manager ui = Scene.Build();
		Base_Gui[] screens = Scene.ScreenFields().Select(f => (Base_Gui)f.GetValue(ui)).ToArray();

		Scene.Run(1f);
		Assert.True(ui.loading_Gui.thisCanvas.enabled);
		Assert.Equal(1f, ui.loading_Gui.thisCanvasGroup.alpha);
		// main_Gui and loading_Gui are left out; every other screen must have alpha 0.
		Assert.All(screens.Where(s => s != ui.main_Gui && s != ui.loading_Gui), s => Assert.Equal(0f, s.thisCanvasGroup.alpha));
		Assert.True(ui.level_Manager.ShopGOs.activeSelf);
		Assert.False(ui.level_Manager.shopCamera.enabled);

		Scene.Run(1f);
		Assert.Equal("main_Gui | CanQuit", Scene.Describe(ui));
		Assert.All(screens, s => Assert.Equal(1f, s.thisCanvasGroup.alpha));
		Assert.False(ui.level_Manager.ShopGOs.activeSelf);
		Assert.True(ui.level_Manager.shopCamera.enabled);
		Assert.NotNull(ui.level_Manager.shopCamera.gameObject.GetComponent<AudioListener>());
	}

	[Theory]
	[InlineData(App_Stores.Google, 1)]
	[InlineData(App_Stores.IOS, 1)]
	[InlineData(App_Stores.Amazon, 0)]
	[InlineData(null, 0)]
	public void AdsBeginOnlyOnGoogleAndIOSAndAreAskedForASecondAfterLoading(App_Stores? store, int served)
	{
		Ui_Manager ui = Scene.Build();
		GameObject packages = GameObject.FindWithTag("PackagesManager");
		// Deactivating the tagged object makes a search by tag find nothing, which is what the
		// null row tests.
		packages.SetActive(store != null);
		packages.GetComponent<PackagesManager>().whichStore = store ?? App_Stores.Google;

		Scene.Run(2f);
		Assert.Equal(0, ui.featuresManager.alManager.adsServed);
		Scene.Run(1f);
		Assert.Equal(served, ui.featuresManager.alManager.adsServed);
	}
}

/*
 * Presses Ui_Manager's handlers by name through Scene.Press, then checks with Scene.Describe which
 * canvases are on and what the open-screen state is at set times. About 0.1 seconds into a
 * transition, the animation screen shows over main; a second later only the target screen is on.
 * Parallel runs are turned off for the assembly because Engine and PlayerPrefs are static and
 * every Build clears them.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScreenTests
{
	public static Ui_Manager Loaded()
	{
		Ui_Manager ui = Scene.Build();
		// Two seconds take the scene past the 1.5-second loading that Build sets.
		Scene.Run(2f);
		return ui;
	}

	[Fact]
	public void StartShowsMainAloneAfterLoadingThenWhatItsButtonsOpen()
	{
		TextWriter original = Console.Out;
		StringWriter output = new StringWriter();
		// Captures what Program writes, so its lines can be compared after the original writer is
		// restored.
		Console.SetOut(output);
		Program.Main(new[] { "OpenShop" });
		Console.SetOut(original);
		// Removing \r keeps the expected text valid where lines end in \r\n.
		Assert.Equal("loading: main_Gui | CanQuit\nOpenShop: shop_Gui | Shop_Gui\n", output.ToString().Replace("\r", ""));
	}

	[Theory]
	[InlineData("OpenShop", "CloseShop", "shop_Gui", WhichGuiIsOpen.Shop_Gui, false, "menuGOs")]
	[InlineData("OpenUpgradeStats", "CloseUpgradeStats", "upgradeStatsValues_Gui", WhichGuiIsOpen.UpgradeStatsValues_Gui, true, "menuTroops")]
	[InlineData("OpenMultiplayerConnect", "CloseMultiplayerConnect", "multiplayerConnect_Gui", WhichGuiIsOpen.MultiplayerConnect_Gui, false, null)]
	[InlineData("OpenSettings", "CloseSettings", "settings_Gui", WhichGuiIsOpen.Settings_Gui, false, "menuTroops")]
	[InlineData("OpenInApp", "CloseInApp", "inApp_Gui", WhichGuiIsOpen.InApp_Gui, true, "menuTroops")]
	[InlineData("OpenInAppSpecial", "CloseInAppSpecial", "inAppSpecial_Gui", WhichGuiIsOpen.InAppSpecial_Gui, true, "menuTroops")]
	public void ScreenOpensFromMainBehindTheOverlayAndCloses(string open, string close, string screen, WhichGuiIsOpen openState, bool between, string menuObject)
	{
		Ui_Manager ui = Loaded();
		// menuObject names a Level_Manager field, read by reflection. In the null row, the ??
		// defaults make both hidden-object asserts pass.
		GameObject hidden = menuObject == null ? null : (GameObject)typeof(Level_Manager).GetField(menuObject).GetValue(ui.level_Manager);

		Scene.Press(ui, open);
		Scene.Run(0.1f);
		// between says whether the state already reads Between at the 0.1-second mark or still
		// reads CanQuit.
		Assert.Equal("main_Gui animation_Gui | " + (between ? WhichGuiIsOpen.Between : WhichGuiIsOpen.CanQuit), Scene.Describe(ui));
		Scene.Run(1f);
		Assert.Equal(screen + " | " + openState, Scene.Describe(ui));
		Assert.False(hidden?.activeSelf ?? false);
		// ShopGOs must be on only for the shop.
		Assert.Equal(screen == "shop_Gui", ui.level_Manager.ShopGOs.activeSelf);

		Scene.Press(ui, close);
		Scene.Run(0.1f);
		// Screens that open through Between return to it at once on close; the others keep their
		// open state until the transition ends.
		Assert.Equal(between ? WhichGuiIsOpen.Between : openState, ui.whichGuiIsOpen);
		Scene.Run(1f);
		Assert.Equal("main_Gui | CanQuit", Scene.Describe(ui));
		Assert.True(hidden?.activeSelf ?? true);
		Assert.False(ui.level_Manager.ShopGOs.activeSelf);
	}

	[Fact]
	public void ArmySetupShowsTheBattlefieldAndCloseUnlocksEpicLevels()
	{
		Ui_Manager ui = Loaded();
		// Build makes one design, so index 0 is the battlefield.
		GameObject battlefield = ui.level_Manager.levelDesigns[0];

		Scene.Press(ui, "OpenSetUpArmy");
		Scene.Run(0.1f);
		Assert.Equal(WhichGuiIsOpen.Between, ui.whichGuiIsOpen);
		Scene.Run(1f);
		Assert.Equal("setUpArmy_Gui | SetUpArmy_Gui", Scene.Describe(ui));
		Assert.True(battlefield.activeSelf);
		Assert.True(ui.level_Manager.setupCamera.enabled);
		Assert.False(ui.level_Manager.menuGOs.activeSelf);

		// Set before closing: with 2 levels unlocked, the first two of the three buttons must end
		// up interactable.
		PlayerPrefs.SetInt("EpicLevelsUnlocked", 2);
		Scene.Press(ui, "CloseSetUpArmy");
		Scene.Run(1f);
		Assert.Equal("main_Gui | CanQuit", Scene.Describe(ui));
		Assert.False(battlefield.activeSelf);
		Assert.False(ui.level_Manager.setupCamera.enabled);
		Assert.True(ui.level_Manager.menuGOs.activeSelf);
		Assert.Equal(new[] { true, true, false }, Array.ConvertAll(ui.main_Gui.epicLevels_Btns, b => b.interactable));
	}

	[Fact]
	public void MultiplayerStartsTheGameASecondLater()
	{
		Ui_Manager ui = Loaded();
		Scene.Press(ui, "OpenSetUpArmy");
		Scene.Run(1f);

		Scene.Press(ui, "StartMultiplayer");
		Assert.True(ui.multiplayerStarted);
		// Runs of 0.9 and then 0.2 seconds bracket the one-second delay before game_Gui shows.
		Scene.Run(0.9f);
		Assert.Equal("setUpArmy_Gui | SetUpArmy_Gui", Scene.Describe(ui));
		Scene.Run(0.2f);
		Assert.Equal("game_Gui | SetUpArmy_Gui", Scene.Describe(ui));
	}

	[Fact]
	public void PlayAgainClearsTheBattleAndReturnsToTheArmySetup()
	{
		Ui_Manager ui = Loaded();
		ui.main_Gui.SetCanvas(false);
		ui.game_Gui.SetCanvas(true);
		ui.gameOver_Gui.SetCanvas(true);
		// A leftover child under the controller; PlayAgain must leave childCount at 0.
		new GameObject("Fallen_Unit").transform.SetParent(ui.gc.transform);

		Scene.Press(ui, "PlayAgain");
		Scene.Run(1f);
		Assert.Equal("setUpArmy_Gui | SetUpArmy_Gui", Scene.Describe(ui));
		Assert.Equal(0, ui.gc.transform.childCount);
		Assert.True(ui.level_Manager.levelDesigns[0].activeSelf);
		Assert.True(ui.level_Manager.setupCamera.enabled);
	}

	[Fact]
	public void InfoPanelSwapsWithTheMainPanelAfterTheAnimation()
	{
		Ui_Manager ui = Loaded();
		Transform card = ui.shop_Gui.transform.Find("Unit_Card");

		ui.OpenInfoPanel(card);
		// At 0.2 seconds the main panel is still on; by 0.3 the two panels have swapped.
		Scene.Run(0.2f);
		Assert.True(card.Find("Main_Panel").gameObject.activeSelf);
		Scene.Run(0.1f);
		Assert.False(card.Find("Main_Panel").gameObject.activeSelf);
		Assert.True(card.Find("Info_Panel").gameObject.activeSelf);

		ui.CloseInfoPanel(card);
		Scene.Run(0.3f);
		Assert.True(card.Find("Main_Panel").gameObject.activeSelf);
		Assert.False(card.Find("Info_Panel").gameObject.activeSelf);
	}

	[Fact]
	public void LeaderBoardOpensLoadingThenShowsTheBestFirst()
	{
		Ui_Manager ui = Loaded();
		LeaderBoard_Gui board = ui.leaderBoard_Gui;

		Scene.Press(ui, "OpenLeaderBoard");
		// At 0.3 seconds the leaderboard answer has not yet come, so the loading panel still shows
		// over the animation screen.
		Scene.Run(0.3f);
		Assert.Equal("leaderBoard_Gui animation_Gui | CanQuit", Scene.Describe(ui));
		Assert.True(board.loadingPanel.activeSelf);
		Assert.False(board.namesPanel.activeSelf);

		Scene.Run(0.5f);
		// Scores come highest first; three scores fill three of the five slots and the rest stay
		// empty.
		Assert.Equal(new[] { "Bruno 3400", "Chen 2100", "Ada 1200", "", "" }, Array.ConvertAll(board.name_Txts, t => t.text));
		Assert.False(board.loadingPanel.activeSelf);
		Assert.True(board.namesPanel.activeSelf);
		Assert.Equal(WhichGuiIsOpen.LeaderBoard_Gui, ui.whichGuiIsOpen);
		Assert.False(ui.level_Manager.menuTroops.activeSelf);

		Scene.Press(ui, "CloseLeaderBoard");
		Scene.Run(1f);
		Assert.Equal("main_Gui | CanQuit", Scene.Describe(ui));
		Assert.True(ui.level_Manager.menuTroops.activeSelf);
	}
}

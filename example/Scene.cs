/*
 * Builds a scene with reflection: every Base_Gui field of Ui_Manager gets its own GameObject named
 * after the field, with a Canvas and a CanvasGroup. It then wires child objects, colors, the level
 * objects, the controllers, the tagged PackagesManager and a leaderboard server holding three
 * scores. Build clears the Engine first, so each call starts empty, and the behaviours it adds get
 * Awake and Start only on the first frame that Run drives. Press and Describe reach Ui_Manager by
 * name, so the names they are given must match its members exactly.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: makes the objects that the game's scene holds, wires them as the scene
/// would, and runs its frames.
/// </summary>
public static class Scene
{
	/// <summary>
	/// One sixtieth of a second per frame, so Run(1f) gives about 60 frames.
	/// </summary>
	public const float FrameTime = 1f / 60f;

	public static Ui_Manager Build()
	{
		// Clearing first keeps objects, routines, pending Invoke calls and PlayerPrefs from an
		// earlier Build from running on into this scene.
		Engine.Clear();
		Ui_Manager ui = new GameObject("Ui_Manager").AddComponent<Ui_Manager>();

		// Each screen's GameObject takes the field's name, which is what Describe prints and what
		// the tests compare against.
		foreach (FieldInfo field in ScreenFields())
		{
			GameObject screen = new GameObject(field.Name);
			// AddComponent with the field's own type makes the exact subclass, so SetValue below
			// can store it in that field; the cast only gives access to the shared canvas fields.
			Base_Gui gui = (Base_Gui)screen.AddComponent(field.FieldType);
			gui.thisCanvas = screen.AddComponent<Canvas>();
			gui.thisCanvasGroup = screen.AddComponent<CanvasGroup>();
			field.SetValue(ui, gui);
		}

		ui.main_Gui.epicLevels_Btns = Enumerable.Range(1, 3).Select(i => Child("Epic_" + i, ui.main_Gui).AddComponent<Button>()).ToArray();
		ui.upgradeStatsValues_Gui.failBuyStart = new Color(0f, 0.5f, 1f);
		ui.upgradeStatsValues_Gui.failBuyTarget = new Color(1f, 0.5f, 0f);
		ui.multiplayerConnect_Gui.counterPanel = Child("Counter_Panel", ui.multiplayerConnect_Gui);
		ui.multiplayerConnect_Gui.rewardPanel = Child("Reward_Panel", ui.multiplayerConnect_Gui);
		// The reward panel starts hidden and the counter panel shown.
		ui.multiplayerConnect_Gui.rewardPanel.SetActive(false);
		ui.multiplayerConnect_Gui.counterTime_Txt = Child("Counter_Text", ui.multiplayerConnect_Gui.counterPanel.transform).AddComponent<Text>();
		ui.gameOver_Gui.consumables_Btn = Child("Consumables_Btn", ui.gameOver_Gui).AddComponent<Button>();
		ui.leaderBoard_Gui.loadingPanel = Child("Loading_Panel", ui.leaderBoard_Gui);
		ui.leaderBoard_Gui.namesPanel = Child("Names_Panel", ui.leaderBoard_Gui);
		ui.leaderBoard_Gui.name_Txts = Enumerable.Range(1, 5).Select(i => Child("Name_" + i, ui.leaderBoard_Gui.namesPanel.transform).AddComponent<Text>()).ToArray();
		// With the extra 0.5 that Program adds, Program waits 2 seconds, the same span that
		// ScreenTests.Loaded runs.
		ui.loading_Gui.Loading_Delay = 1.5f;

		// A unit's card in the shop, with its two faces.
		Transform card = Child("Unit_Card", ui.shop_Gui).transform;
		// The main face starts shown and the info face hidden; ScreenTests finds both by these
		// names.
		Child("Main_Panel", card);
		Child("Info_Panel", card).SetActive(false);

		Level_Manager level = new GameObject("Level_Manager").AddComponent<Level_Manager>();
		level.ShopGOs = new GameObject("ShopGOs");
		level.menuGOs = new GameObject("MenuGOs");
		level.menuTroops = new GameObject("MenuTroops");
		level.shopCamera = new GameObject("Shop_Camera").AddComponent<Camera>();
		level.setupCamera = new GameObject("Setup_Camera").AddComponent<Camera>();
		// Only the shop camera starts enabled.
		level.setupCamera.enabled = false;
		// There is a single design, so index 0 is LevelDesign.Battlefield; SetLevelDesign(None)
		// matches index -1 and hides it.
		level.levelDesigns = new[] { new GameObject("Battlefield") };
		level.SetLevelDesign(LevelDesign.None);
		ui.level_Manager = level;

		ui.gc = new GameObject("GameController").AddComponent<GameController>();
		ui.featuresManager = new GameObject("FeaturesManager").AddComponent<FeaturesManager>();

		GameObject packages = new GameObject("PackagesManager");
		// The tag makes the object reachable through GameObject.FindWithTag; LoadingTests
		// deactivates it so that search finds nothing.
		packages.tag = "PackagesManager";
		packages.AddComponent<PackagesManager>().whichStore = App_Stores.Google;

		ui.leadeboardConnection = new GameObject("LeadeboardConnection").AddComponent<LeadeboardConnection>();
		ui.leadeboardConnection.leaderBoard_Gui = ui.leaderBoard_Gui;
		ui.leadeboardConnection.server = new LeaderboardServer();
		// Three scores for the five name slots, so the last two slots are left with empty text.
		ui.leadeboardConnection.server.SetScore("Ada", 1200);
		ui.leadeboardConnection.server.SetScore("Bruno", 3400);
		ui.leadeboardConnection.server.SetScore("Chen", 2100);
		return ui;
	}

	/// <summary>
	/// Runs frames of FrameTime for that many seconds of game time.
	/// </summary>
	public static void Run(float seconds)
	{
		// The counter is a float summed frame by frame, so rounding can make the frame count
		// differ by one from seconds divided by FrameTime.
		for (float t = 0f; t < seconds; t += FrameTime)
		{
			Engine.RunFrame(FrameTime);
		}
	}

	/// <summary>
	/// Calls a public void handler of Ui_Manager without parameters, as a button's click does.
	/// </summary>
	public static void Press(Ui_Manager ui, string button)
	{
		// Type.EmptyTypes matches only a public overload without parameters. An unknown name gives
		// null, and the Invoke call then throws NullReferenceException. An exception thrown by the
		// handler arrives wrapped in a TargetInvocationException.
		typeof(Ui_Manager).GetMethod(button, Type.EmptyTypes).Invoke(ui, null);
	}

	public static FieldInfo[] ScreenFields()
	{
		// These are the public instance fields whose type is Base_Gui or derives from it, in the
		// order GetFields returns them. Build and Describe walk the same list, so the printed
		// order matches the order of creation.
		return typeof(Ui_Manager).GetFields().Where(f => typeof(Base_Gui).IsAssignableFrom(f.FieldType)).ToArray();
	}

	/// <summary>
	/// The screens whose canvas is on, then the open-screen state.
	/// </summary>
	public static string Describe(Ui_Manager ui)
	{
		// A screen counts as open when its Canvas is enabled; CanvasGroup alpha plays no part. The
		// result reads like "main_Gui | CanQuit".
		var open = ScreenFields().Where(f => ((Base_Gui)f.GetValue(ui)).thisCanvas.enabled).Select(f => f.Name);
		return string.Join(" ", open) + " | " + ui.whichGuiIsOpen;
	}

	static GameObject Child(string name, Component parent)
	{
		GameObject child = new GameObject(name);
		// The parenting lets Transform.Find and foreach over the parent reach this child.
		child.transform.SetParent(parent.transform);
		return child;
	}
}

/*
 * Checks the timed effects that follow Scene.Build: the multiplayer reward counter, the shake of
 * the consumables button while the game-over canvas is on, and the two color flashes. The counter
 * is driven by a RewardTime stored in PlayerPrefs and taken from DateTime.Now. Everything else
 * advances only through the frames that each test runs itself, with Scene.Run or Engine.RunFrame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests
{
	[Fact]
	public void CounterShowsTheTimeLeftUntilTheReward()
	{
		Ui_Manager ui = Scene.Build();
		// This is set after Build, since Build clears PlayerPrefs, and before the first frame. An
		// hour ago must leave 23 hours on the counter, with one second of slack for the run.
		PlayerPrefs.SetString("RewardTime", DateTime.Now.AddHours(-1).ToBinary().ToString());
		Scene.Run(2f);

		TimeSpan left = TimeSpan.Parse(ui.multiplayerConnect_Gui.counterTime_Txt.text);
		Assert.InRange(left.TotalSeconds, 23 * 3600 - 1, 23 * 3600);
		Assert.True(ui.multiplayerConnect_Gui.counterPanel.activeSelf);
		Assert.False(ui.multiplayerConnect_Gui.rewardPanel.activeSelf);
	}

	[Fact]
	public void RewardPanelsSwapOnceADayHasPassed()
	{
		Ui_Manager ui = Scene.Build();
		PlayerPrefs.SetString("RewardTime", DateTime.Now.AddHours(-25).ToBinary().ToString());
		Scene.Run(0.1f);
		Assert.False(ui.multiplayerConnect_Gui.counterPanel.activeSelf);
		Assert.True(ui.multiplayerConnect_Gui.rewardPanel.activeSelf);

		// After the panel is hidden by hand, 1.5 more seconds must not turn it back on.
		ui.multiplayerConnect_Gui.rewardPanel.SetActive(false);
		Scene.Run(1.5f);
		Assert.False(ui.multiplayerConnect_Gui.rewardPanel.activeSelf);
	}

	[Fact]
	public void ConsumablesButtonShakesOnlyWhileGameOverIsOn()
	{
		Ui_Manager ui = ScreenTests.Loaded();
		Transform button = ui.gameOver_Gui.consumables_Btn.transform;
		Vector3 start = button.position;

		ui.gameOver_Gui.SetCanvas(true);
		// The shake must move the button by at least 0.01 and at most 8 on x or y.
		Assert.InRange(MostMoved(button, start, 2.5f), 0.01f, 8f);

		ui.gameOver_Gui.SetCanvas(false);
		Scene.Run(1.5f);
		// Once the canvas is off and the running shake has had time to end, the button is back at
		// its start and stays still.
		Assert.Equal(start, button.position);
		Assert.Equal(0f, MostMoved(button, start, 2.5f));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void FlashReachesItsTargetAndEndsOnItsStart(bool failBuy)
	{
		Ui_Manager ui = ScreenTests.Loaded();
		Image image = new GameObject("Image").AddComponent<Image>();
		image.color = new Color(0f, 0f, 1f);
		Color start = failBuy ? ui.upgradeStatsValues_Gui.failBuyStart : Color.white;
		Color target = failBuy ? ui.upgradeStatsValues_Gui.failBuyTarget : Color.red;

		ui.StartCoroutine(failBuy ? ui.FlashFailBuy(image) : ui.FlashImageRed(image));
		bool reachedTarget = false;
		// 30 frames make half a second; the color must equal the target on some frame and be back
		// at its start after the last.
		for (int frame = 0; frame < 30; frame++)
		{
			Engine.RunFrame(Scene.FrameTime);
			reachedTarget |= image.color.Equals(target);
		}

		Assert.True(reachedTarget);
		Assert.Equal(start, image.color);
	}

	static float MostMoved(Transform target, Vector3 start, float seconds)
	{
		float most = 0f;
		for (float t = 0f; t < seconds; t += Scene.FrameTime)
		{
			Engine.RunFrame(Scene.FrameTime);
			// Keeps the largest offset on x or y seen across all frames; z is ignored.
			most = Math.Max(most, Math.Max(Math.Abs(target.position.x - start.x), Math.Abs(target.position.y - start.y)));
		}
		return most;
	}
}

using UnityEngine;

/// <summary>
/// A screen: its canvas, turned on and off by SetCanvas, and the group that fades it.
/// </summary>
public class Base_Gui : MonoBehaviour
{
	public Canvas thisCanvas;
	public CanvasGroup thisCanvasGroup;

	public void SetCanvas(bool state)
	{
		thisCanvas.enabled = state;
	}
}

public enum WhichGuiIsOpen
{
	CanQuit,
	Between,
	Shop_Gui,
	UpgradeStatsValues_Gui,
	MultiplayerConnect_Gui,
	SetUpArmy_Gui,
	LeaderBoard_Gui,
	Settings_Gui,
	InApp_Gui,
	InAppSpecial_Gui
}

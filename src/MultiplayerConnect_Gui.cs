/*
 * A screen with a counter panel, its time text and a reward panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerConnect_Gui : Base_Gui
{
	public GameObject counterPanel;
	public GameObject rewardPanel;
	public Text counterTime_Txt;
}

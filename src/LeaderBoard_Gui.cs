/*
 * A screen whose loading panel gives way to the names panel that LeadeboardConnection fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoard_Gui : Base_Gui
{
	public GameObject loadingPanel;
	public GameObject namesPanel;
	public Text[] name_Txts;
}

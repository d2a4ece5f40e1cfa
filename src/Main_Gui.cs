/*
 * A screen that holds the epic level buttons; Scene.Build makes three.
 */
using UnityEngine.UI;

public class Main_Gui : Base_Gui
{
	public Button[] epicLevels_Btns;
}

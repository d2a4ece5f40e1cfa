/*
 * A screen that also holds the consumables button.
 */
using UnityEngine.UI;

public class GameOver_Gui : Base_Gui
{
	public Button consumables_Btn;
}

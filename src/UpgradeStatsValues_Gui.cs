/*
 * A screen holding the start and target colors of the failed-buy flash.
 */
using UnityEngine;

public class UpgradeStatsValues_Gui : Base_Gui
{
	public Color failBuyStart;
	public Color failBuyTarget;
}

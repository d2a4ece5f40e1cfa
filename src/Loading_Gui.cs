public class Loading_Gui : Base_Gui
{
	// Seconds that the loading screen shows at start.
	public float Loading_Delay = 2f;
}

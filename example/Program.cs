using System;

/// <summary>
/// Starts the game as the engine would, lets the loading run, then presses the buttons named on
/// the command line in order: each a public void handler of Ui_Manager without parameters.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Ui_Manager ui = Scene.Build();
		Scene.Run(ui.loading_Gui.Loading_Delay + 0.5f);
		Console.WriteLine("loading: " + Scene.Describe(ui));

		foreach (string button in args)
		{
			Scene.Press(ui, button);
			Scene.Run(2f);
			Console.WriteLine(button + ": " + Scene.Describe(ui));
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

public class LeadeboardConnection : MonoBehaviour
{
	public LeaderboardServer server;
	public LeaderBoard_Gui leaderBoard_Gui;

	/// <summary>
	/// Asks the server for its best players; ShowBest writes them when the answer comes.
	/// </summary>
	public void Connect()
	{
		server.RequestBest(leaderBoard_Gui.name_Txts.Length, ShowBest);
	}

	void ShowBest(List<KeyValuePair<string, int>> best)
	{
		for (int i = 0; i < leaderBoard_Gui.name_Txts.Length; i++)
		{
			leaderBoard_Gui.name_Txts[i].text = i < best.Count ? best[i].Key + " " + best[i].Value : "";
		}

		leaderBoard_Gui.loadingPanel.SetActive(false);
		leaderBoard_Gui.namesPanel.SetActive(true);
	}
}

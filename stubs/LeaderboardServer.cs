// Stand-in for the game's leaderboard server, in-process and with no network: it keeps the scores
// that it is given and answers the best ones, highest first, after a round trip of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LeaderboardServer
{
	public float roundTripSeconds = 0.5f;
	readonly Dictionary<string, int> scores = new Dictionary<string, int>();

	public void SetScore(string player, int score)
	{
		scores[player] = score;
	}

	public void RequestBest(int count, Action<List<KeyValuePair<string, int>>> onAnswer)
	{
		List<KeyValuePair<string, int>> best = scores.OrderByDescending(s => s.Value).Take(count).ToList();
		Engine.StartRoutine(Answer(best, onAnswer));
	}

	IEnumerator Answer(List<KeyValuePair<string, int>> best, Action<List<KeyValuePair<string, int>>> onAnswer)
	{
		yield return new WaitForSeconds(roundTripSeconds);
		onAnswer(best);
	}
}

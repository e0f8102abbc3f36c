// Stand-in for the leaderboard service (Leaderboard): the outside service is not here. It keeps the
// scores reported to it and logs each one.
using System.Collections.Generic;
using UnityEngine;

public class Leaderboard : MonoBehaviour
{
    public readonly List<int> scores = new List<int>();

    public void reportScore(int score)
    {
        scores.Add(score);
        Debug.Log("leaderboard: score " + score);
    }
}

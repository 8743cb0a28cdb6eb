/*
 * Runs scoring through modifier components on WorldModifiersList.instance. The first enabled
 * PlayerRanker fixes the ranking, and the first enabled PointsDistributor turns it into points.
 * CalculateRanks must run before CalculateNewScores, which awards points from the stored ranking.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour
{
    public static ScoreController instance;

    public int[] ranking;

    public PlayerRanker ranker;

    private void Awake()
    {
        ScoreController.instance = this;
        // Default order, kept if no ranker is enabled.
        this.ranking = new int[]
        {
            0,
            1,
            2,
            3
        };
    }

    public void ResetScore()
    {
    }

    public void CalculateRanks()
    {
        PlayerRanker[] rankers = WorldModifiersList.instance.GetComponents<PlayerRanker>();
        for (int i = 0; i < rankers.Length; i++)
        {
            PlayerRanker playerRanker = rankers[i];
            if (playerRanker.enabled)
            {
                playerRanker.CalcRanks();
                this.ranker = playerRanker;
                // Cloned so later changes to the ranker's array do not alter this copy.
                this.ranking = (int[])playerRanker.ranking.Clone();
                break;
            }
        }
        PointsDistributor[] distributors = WorldModifiersList.instance.GetComponents<PointsDistributor>();
        for (int j = 0; j < distributors.Length; j++)
        {
            PointsDistributor pointsDistributor = distributors[j];
            if (pointsDistributor.enabled)
            {
                pointsDistributor.CalculatePoints(this.ranking);
                break;
            }
        }
    }

    public void CalculateNewScores()
    {
        PointsDistributor[] distributors = WorldModifiersList.instance.GetComponents<PointsDistributor>();
        for (int i = 0; i < distributors.Length; i++)
        {
            PointsDistributor pointsDistributor = distributors[i];
            if (pointsDistributor.enabled)
            {
                pointsDistributor.AwardPoints(this.ranking);
                break;
            }
        }
    }
}

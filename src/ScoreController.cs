using UnityEngine;

public class ScoreController : MonoBehaviour
{
    public static ScoreController instance;

    public int[] ranking;

    public PlayerRanker ranker;

    private void Awake()
    {
        ScoreController.instance = this;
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
        PlayerRanker[] components = WorldModifiersList.instance.GetComponents<PlayerRanker>();
        for (int i = 0; i < components.Length; i++)
        {
            PlayerRanker playerRanker = components[i];
            if (playerRanker.enabled)
            {
                playerRanker.CalcRanks();
                this.ranker = playerRanker;
                this.ranking = (int[])playerRanker.ranking.Clone();
                break;
            }
        }
        PointsDistributor[] components2 = WorldModifiersList.instance.GetComponents<PointsDistributor>();
        for (int j = 0; j < components2.Length; j++)
        {
            PointsDistributor pointsDistributor = components2[j];
            if (pointsDistributor.enabled)
            {
                pointsDistributor.CalculatePoints(this.ranking);
                break;
            }
        }
    }

    public void CalculateNewScores()
    {
        PointsDistributor[] components = WorldModifiersList.instance.GetComponents<PointsDistributor>();
        for (int i = 0; i < components.Length; i++)
        {
            PointsDistributor pointsDistributor = components[i];
            if (pointsDistributor.enabled)
            {
                pointsDistributor.AwardPoints(this.ranking);
                break;
            }
        }
    }
}

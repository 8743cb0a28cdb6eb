/*
 * Keeps scoreboard rows ordered by each ball's total score and drives each row's Animator through
 * its "Place" integer. DisplayNewRanks reorders the rows and compares old and new places to raise
 * Last-to-First and First-to-Last popups. It then stores the new places.
 */
using UnityEngine;

public class Scoreboard : MonoBehaviour
{
    public static Scoreboard instance;

    public RectTransform headings;

    public RectTransform[] playerRows;

    public Animator[] playerAnimators;

    private int[] playerIndexAtRow;

    private void Start()
    {
        Scoreboard.instance = this;
        this.playerAnimators = new Animator[this.playerRows.Length];
        this.playerIndexAtRow = new int[this.playerRows.Length];
        for (int i = 0; i < this.playerRows.Length; i++)
        {
            this.playerAnimators[i] = this.playerRows[i].GetComponent<Animator>();
            // Places start at 1 in row order.
            this.playerAnimators[i].SetInteger("Place", i + 1);
            this.playerIndexAtRow[i] = i;
        }
    }

    public int[] GetTotalScoreRanks()
    {
        int[] ranks = new int[]
        {
            0,
            1,
            2,
            3
        };
        // Exchange sort by score, highest first; equal scores are not swapped. Scores 5, 9, 9, 2
        // give 1, 2, 0, 3. It reads the first four balls.
        for (int i = 0; i < ranks.Length; i++)
        {
            for (int j = i + 1; j < ranks.Length; j++)
            {
                if (GameController.instance.balls[ranks[i]].score < GameController.instance.balls[ranks[j]].score)
                {
                    int temp = ranks[i];
                    ranks[i] = ranks[j];
                    ranks[j] = temp;
                }
            }
        }
        return ranks;
    }

    public void DisplayNewRanks()
    {
        int[] totalScoreRanks = this.GetTotalScoreRanks();
        for (int i = 0; i < this.playerRows.Length; i++)
        {
            // Sibling index i + 1 keeps index 0 ahead of all player rows. Only four ranks exist,
            // so at most four rows are used.
            this.playerRows[totalScoreRanks[i]].SetSiblingIndex(i + 1);

            if (GameController.instance.numPlayers > 2)
            {
                // The old Place is read before it is overwritten below, so this order must stay.
                if (i == 0 && this.playerAnimators[totalScoreRanks[i]].GetInteger("Place") == GameController.instance.numPlayers)
                {
                    Notifications.instance.PlayerPopup(GameController.instance.balls[totalScoreRanks[i]], "Last-to-First!", string.Empty);
                }
                if (i == GameController.instance.numPlayers - 1 && this.playerAnimators[totalScoreRanks[i]].GetInteger("Place") == 1)
                {
                    Notifications.instance.PlayerPopup(GameController.instance.balls[totalScoreRanks[i]], "First-to-Last!", string.Empty);
                }
            }
            this.playerAnimators[totalScoreRanks[i]].SetInteger("Place", i + 1);
        }
    }
}

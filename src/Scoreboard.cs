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
            this.playerAnimators[i].SetInteger("Place", i + 1);
            this.playerIndexAtRow[i] = i;
        }
    }

    public int[] GetTotalScoreRanks()
    {
        int[] array = new int[]
        {
            0,
            1,
            2,
            3
        };
        for (int i = 0; i < array.Length; i++)
        {
            for (int j = i + 1; j < array.Length; j++)
            {
                if (GameController.instance.balls[array[i]].score < GameController.instance.balls[array[j]].score)
                {
                    int num = array[i];
                    array[i] = array[j];
                    array[j] = num;
                }
            }
        }
        return array;
    }

    public void DisplayNewRanks()
    {
        int[] totalScoreRanks = this.GetTotalScoreRanks();
        for (int i = 0; i < this.playerRows.Length; i++)
        {
            this.playerRows[totalScoreRanks[i]].SetSiblingIndex(i + 1);

            if (GameController.instance.numPlayers > 2)
            {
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

/*
 * Each frame while its toggle is on, writes its amount to the game's round count or score limit,
 * depending on the numberOfRounds flag. The label shows the amount, and -1 is labelled as
 * infinite.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberOfRoundsUI : MonoBehaviour
{
    public int amount = 0;
    public bool numberOfRounds = false;
    private Toggle toggle;

    // Use this for initialization
    void Start()
    {
        toggle = GetComponent<Toggle>();
        GetComponentInChildren<Text>().text = amount == -1 ? "Infinte" : amount.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        if (toggle.isOn)
        {
            if (numberOfRounds)
            {
                GameController.instance.numberOfRounds = amount;
            }
            else
            {
                GameController.instance.scoreLimit = amount;
            }
        }
    }
}

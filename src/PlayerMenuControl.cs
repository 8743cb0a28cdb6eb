/*
 * Lobby screen for four controllers. Player 0 joins in Start, and players 1 to 3 toggle joining
 * with X, which brightens or dims their image, swaps their join and leave icons and plays a sound.
 * Each frame it shows the waiting or start prompt, depending on whether at least two players have
 * joined, and hands its joined-player array to GameController.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerMenuControl : MonoBehaviour
{
    public Image[] playerControllerImages;
    private Color[] enabledPlayerControllerColor = new Color[4];
    private Color[] disabledPlayerControllerColor = new Color[4];
    public Controller[] controllers;
    public Image[] playerControllerJoinIcons;
    public Image[] playerControllerLeaveIcons;
    private Image waitingForPlayers;
    private Image pressOuyaToStart;
    private int playersEnabledCount = 0;
    private int PLAYER_COUNT_MINIMUM = 2; //How many players must be enabled to start the game
    private bool[] playersEnabled = new bool[4];

    // Use this for initialization
    void Start()
    {
        // The prompts reuse player 0's join and leave icons, which player 0 no longer needs
        // because it joins in Start and has no leave input.
        waitingForPlayers = playerControllerJoinIcons[0];
        pressOuyaToStart = playerControllerLeaveIcons[0];
        // The loop assumes exactly four players, so the image and icon arrays need at least four
        // entries.
        for (int i = 0; i <= 3; i++)
        {
            this.playersEnabled[i] = false;

            Image p = this.playerControllerImages[i];

            // Enabled and disabled colours keep each image's tint and differ only in alpha: 1
            // versus 0.25.
            this.enabledPlayerControllerColor[i] = p.color;
            this.disabledPlayerControllerColor[i] = p.color;
            this.enabledPlayerControllerColor[i].a = 1f;
            this.disabledPlayerControllerColor[i].a = .25f;

            this.playersEnabled[i] = false;
            this.playerControllerImages[i].color = this.disabledPlayerControllerColor[i];
            playerControllerJoinIcons[i].enabled = true;
            playerControllerLeaveIcons[i].enabled = false;
        }

        this.enablePlayer(0);
    }

    // Update is called once per frame
    void Update()
    {
        // Player 0 has no input here, so it stays joined once Start enables it.
        if (controllers[1].x)
        {
            if (!this.playersEnabled[1])
            {
                this.enablePlayer(1);
            }
            else
            {
                this.disablePlayer(1);
            }
        }

        if (controllers[2].x)
        {
            if (!this.playersEnabled[2])
            {
                this.enablePlayer(2);
            }
            else
            {
                this.disablePlayer(2);
            }
        }

        if (controllers[3].x)
        {
            if (!this.playersEnabled[3])
            {
                this.enablePlayer(3);
            }
            else
            {
                this.disablePlayer(3);
            }
        }

        // Example: with players 0 and 2 joined the count is 2, so the wait prompt hides and the
        // start prompt shows.
        if (playersEnabledCount >= PLAYER_COUNT_MINIMUM)
        {
            waitingForPlayers.enabled = false;
            pressOuyaToStart.enabled = true;
        }
        else
        {
            waitingForPlayers.enabled = true;
            pressOuyaToStart.enabled = false;
        }

        // The array reference itself is handed over, so later joins and leaves are seen through
        // GameController as well.
        GameController.instance.playersEnabled = this.playersEnabled;

    }

    private void enablePlayer(int playerIdentifier)
    {
        // The count stays correct only because every caller checks playersEnabled first.
        this.playersEnabledCount++;
        this.playersEnabled[playerIdentifier] = true;
        this.playerControllerImages[playerIdentifier].color = this.enabledPlayerControllerColor[playerIdentifier];
        this.playerControllerJoinIcons[playerIdentifier].enabled = false;
        this.playerControllerLeaveIcons[playerIdentifier].enabled = true;
        AudioManager.instance.PlayJoin();
    }

    private void disablePlayer(int playerIdentifier)
    {
        this.playersEnabledCount--;
        this.playersEnabled[playerIdentifier] = false;
        this.playerControllerImages[playerIdentifier].color = this.disabledPlayerControllerColor[playerIdentifier];
        this.playerControllerJoinIcons[playerIdentifier].enabled = true;
        this.playerControllerLeaveIcons[playerIdentifier].enabled = false;
        AudioManager.instance.PlayLeave();
    }
}

/*
 * Runs the game flow as one persistent singleton that steps through the State values: the menu
 * leads to StartGame, then StartRound and the Countdown coroutine, play in Round, then EndRound,
 * ShowScores and StartNewRoundOrEndMatchIn, which either starts the next round or ends the match
 * and returns to the menu. Update reads controller buttons to pause, resume, restart or start a
 * game, and counts X presses while scores are shown. The score coroutines use that count to skip
 * their waits and to move on, so it is state shared between Update and the coroutines. The
 * Countdown coroutine sets countdown and beepPlayed, and FixedUpdate turns them into the beep and
 * the on-screen text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour {

	public enum State{Splash, TitleSafe, Menu, RoundIntro, Round, RoundScores, MatchScores, PauseMenu};
    [HideInInspector]
    public State state = State.Menu;

    /// <summary>
    /// Set by the first Awake to run; later copies are destroyed.
    /// </summary>
    public static GameController instance;

    public bool enable720pMode;
    public Canvas mainMenuCanvas, scoreboardCanvas;
    public Controller controller;
    public Image nextRoundImage, mainMenuImage;
    public RectTransform unlockGameVariantsPopup;
    public RectTransform unlockCustomGamePopup;
    public Image perPlayerUIHelp;

    /// <summary>
    /// Indexed in step with balls, the scoreboard rows and the animators, so Reset needs at least
    /// as many entries as there are balls.
    /// </summary>
    public bool[] playersEnabled;
    public int numPlayers
    {
        get
        {
            // Counts the true entries, e.g. {true, false, true, true} gives 3.
            int result = 0;
            for(int i=0; i<playersEnabled.Length; i++)
            {
                if(playersEnabled[i])result++;
            }
            return result;
        }
    }

    public int matchesPlayed
    {
        get
        {
            // Kept across sessions in PlayerPrefs and read as 0 until a match has finished once.
            return PlayerPrefs.GetInt("MATCHES_PLAYED", 0);
        }
        set
        {
            PlayerPrefs.SetInt("MATCHES_PLAYED", value);
        }
    }

    public BallControl[] balls;

    public void Awake()
    {
        // A second copy, for example one that comes with a reloaded scene, is destroyed so the
        // object kept by DontDestroyOnLoad stays the only instance.
        if(instance != null)
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        if(enable720pMode)
        {
            // Fullscreen 1280x720 at a 60 Hz refresh rate.
            Screen.SetResolution(1280, 720, true, 60);
        }

        // Update acts on the options button only in Menu or Round, so nothing starts a game until
        // some other code moves the state out of Splash.
        state = State.Splash;

        GameModesUI.instance.BuildUI();
        NewModifiersUI.instance.BuildUI();
    }

    public GUIStyle textStyle, textStyleSmall, textStyleRightAligned, textStyleCenteredBig;

    public int numberOfRounds;
    public int scoreLimit;

    /// <summary>
    /// -1 means no countdown is shown; 3 to 1 show "Get Ready", and 0 shows "GOLF!".
    /// </summary>
    int countdown = -1;
    /// <summary>
    /// Cleared at each countdown step so that FixedUpdate plays exactly one beep per step.
    /// </summary>
    public bool beepPlayed;

    public int winningPlayer;

    public LavaMovement[] lavas;

    public RectTransform pauseMenu;
    /// <summary>
    /// Saved when pausing and put back on every way out of the pause menu; otherwise the game would
    /// stay frozen at time scale 0.
    /// </summary>
    float oldTimeScale;

    public void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        // Circle restarts the round, square quits to the menu, and options resumes play; the time
        // scale is restored first in every case.
        if(state == State.PauseMenu)
        {
            if(controller.circle)
            {
                Time.timeScale = oldTimeScale;
                pauseMenu.gameObject.SetActive(false);
                // StartRound only runs from Menu or RoundScores, so the state is set to Menu first
                // to let the restart go through.
                state = State.Menu;
                StartRound();
            }
            else if(controller.square)
            {
                Time.timeScale = oldTimeScale;
                pauseMenu.gameObject.SetActive(false);
                ReturnToMainMenu();
            }
            else if(controller.options)
            {
                state = State.Round;
                Time.timeScale = oldTimeScale;
                pauseMenu.gameObject.SetActive(false);
            }
        }
        else if(controller.options)
        {
            if(state == State.Menu)
            {
                StartGame();
            }
            else if(state == State.Round)
            {
                oldTimeScale = Time.timeScale;
                Time.timeScale = 0.0f;
                pauseMenu.gameObject.SetActive(true);
                state = State.PauseMenu;
            }
        }
        // Each counted press skips one wait in ShowScores, or ends the wait for input in
        // StartNewRoundOrEndMatchIn.
        if(state == State.RoundScores || state == State.MatchScores)
        {
            if(controller.x)
            {
                xButtonMashedCount++;
            }
        }
    }

    public void StartGame()
    {
        mainMenuCanvas.gameObject.SetActive(false);
        Terraformer.instance.gameObject.SetActive(true);
        perPlayerUIHelp.enabled = false;

        // Resetting to 0 makes StartRound treat the next round as the first.
        round = 0;

        foreach(BallControl ball in balls)
        {
            ball.score = 0;
            ball.holeInOneStreak = 0;
            ball.distanceTravelled = 0.0f;
            ball.audioScript.StopAmbient();
        }

        // Gives starting places in index order to enabled players only, e.g. with {true, false,
        // true, true} players 0, 2 and 3 get places 1, 2 and 3, and player 1 is left unchanged.
        int rank = 0;
        for (int i = 0; i < ScoreController.instance.ranking.Length; i++)
        {
            if(instance.playersEnabled[i])
            {
                Scoreboard.instance.playerAnimators[i].SetInteger("Place", rank + 1);
                rank++;
            }
        }

        StartRound();
    }

    /// <summary>
    /// Sets the state to Menu and tears down the round: balls and their tutorial sprites are
    /// hidden, lava is reset and disabled, and menu selection is cleared and then set again.
    /// </summary>
    public void ReturnToMainMenu()
    {
        state = State.Menu;
        mainMenuCanvas.gameObject.SetActive(true);
        Terraformer.instance.gameObject.SetActive(false);

        BackgroundCamera.instance.Redraw();

        if(WeatherParticles.instance.windActive)
        {
            WeatherParticles.instance.DeleteParticles();
        }

        if(AudioManager.instance.ambientPlaying)
        {
            foreach(BallControl ball in balls)
            {
                ball.audioScript.StopAmbient();
            }
        }

        foreach(BallControl ball in balls)
        {
            ball.gameObject.SetActive(false);
            ball.tutorialLeftStick.GetComponent<SpriteRenderer>().enabled = false;
            ball.tutorialShootButton.GetComponent<SpriteRenderer>().enabled = false;
        }

        foreach(LavaMovement lava in lavas)
        {
            lava.Reset();
            lava.enabled = false;
            lava.collider.enabled = false;
        }

        NewModifiersUI.instance.DeselectAll();
        GameModesUI.instance.DeselectAll();
        // Focus goes back to the first entry of whichever panel, modifiers or game modes, the
        // custom-game screen currently shows.
        if(OpenCustomGame.instance.state == OpenCustomGame.State.Modifiers)
        {
            NewModifiersUI.instance.first.Select();
        }
        else
        {
            GameModesUI.instance.first.Select();
        }
    }

    [HideInInspector]
    public int round = 0;
    public void StartRound()
    {
        // Ignores calls from any other state, so a repeated press or a call during a round cannot
        // restart it.
        if(state != State.Menu && state != State.RoundScores) return;

        // A tie that blocked the end of the match sets this flag; it is announced once here and
        // then cleared.
        if(tieBreaker)
        {
            tieBreaker = false;
            Notifications.instance.GlobalPopup("Tiebreaker!");
        }

        // Computed before round is incremented, so it is true only right after StartGame; a
        // restart from the pause menu keeps the current round count and passes false.
        bool firstRound = round == 0;
        BallModifiersList.instance.SetRandomIfNecessary(firstRound);
        WorldModifiersList.instance.SetRandomIfNecessary(firstRound);

        // RoundIntro lets FixedUpdate show the countdown, and the round number is bumped before
        // Reset and the countdown begin.
        state = State.RoundIntro;
        round++;
        Reset();
        StartCoroutine(Countdown());
        
        foreach(BallControl ball in balls)
        {
            ball.audioScript.PlayAmbientSounds();
            ball.audioScript.ReduceCheer(0);
        } 
        AudioManager.instance.StopMenuMusic();
    }

    [HideInInspector]
    public float countdownStartTime;
    [HideInInspector]
    public float roundStartTime;
    /// <summary>
    /// Runs on scaled time: countdown is 3 at the start, 2 after 0.5 s, 1 after 1 s and 0 after 1.5
    /// s, when play begins; at 2 s it returns to -1 and the text clears.
    /// </summary>
    IEnumerator Countdown()
    {
        countdownStartTime = Time.timeSinceLevelLoad;
        // Provisional value; it is replaced with the real start time once shooting is allowed.
        roundStartTime = Time.timeSinceLevelLoad + countdown;
        CurrentModifiersUI.instance.Show();
        countdown = 3;
        beepPlayed = false;
        yield return new WaitForSeconds(0.5f);
        countdown = 2;
        beepPlayed = false;
        yield return new WaitForSeconds(0.5f);
        countdown = 1;
        beepPlayed = false;
        yield return new WaitForSeconds(0.5f);
        countdown = 0;
        beepPlayed = false;
        // From here on the round can be paused and EndRound will act on it.
        state = State.Round;

        for(int i=0; i<balls.Length; i++)
        {
            balls[i].shootingAllowed = true;
        }

        roundStartTime = Time.timeSinceLevelLoad;
        yield return new WaitForSeconds(0.5f);
        countdown = -1;
        CurrentModifiersUI.instance.Hide();
    }

    public Text countdownText;

    public void EndRound()
    {
        StartCoroutine(EndRound2());
    }

    public IEnumerator EndRound2()
    {
        // Waits to the end of the frame and then continues only if the state is still Round, so
        // several EndRound calls in one frame show the scores once: later coroutines find
        // RoundScores and stop.
        yield return new WaitForEndOfFrame();
        if (state != State.Round) yield break;
        state = State.RoundScores;

        StartCoroutine (AudioManager.instance.PlayEndRound ());

        for(int i=0; i<balls.Length; i++)
        {
            balls[i].shootingAllowed = false;
        }

        StartCoroutine(ShowScores());
    }

    /// <summary>
    /// Ranks players, fills and then hides the scoreboard cells, reveals the rows in ranking order,
    /// updates the totals, and then passes control to the round-or-match decision.
    /// </summary>
    IEnumerator ShowScores()
    {
        nextRoundImage.enabled = false;
        mainMenuImage.enabled = false;
        xButtonMashedCount = 0;

        ScoreController.instance.CalculateRanks();
        for(int i=0; i<ScoreController.instance.ranker.headingOrder.Length; i++)
        {
            Scoreboard.instance.headings.GetChild(i).GetComponent<Text>().text = ScoreController.instance.ranker.headingOrder[i];
        }

        for(int i=0; i<ScoreController.instance.ranking.Length; i++)
        {
            Transform row = Scoreboard.instance.playerRows[i].transform;
            row.GetComponent<Animator>().SetTrigger("Exit");
        }

        yield return new WaitForSeconds(0.1f);

        scoreboardCanvas.enabled = true;

        // Sized for four players, so balls must not have more than four entries.
        string[][] allvalues = new string[4][];

        for(int i=0; i<balls.Length; i++)
        {
            string[] values = new string[]{
                "XX"+((!balls[i].stats.sunk)?"-":(""+balls[i].stats.sunkShots)),
                "XX"+((!balls[i].stats.sunk)?"-":(balls[i].stats.sunkTime.ToString("F")+"s")),
                "XX"+balls[i].stats.distanceToHole+"m",
                "XX"+balls[i].stats.sunkDistanceTravelled+"m",
                "XX"+balls[i].score+"",
                "+"+balls[i].pointsLastRound+"",
                ""+balls[i].score,
            };

            allvalues[i] = values;
        }
        
        for(int i=0; i<balls.Length; i++)
        {
            Transform row = Scoreboard.instance.playerRows[i].transform;
            row.GetComponent<Image>().enabled = false;

            for(int j=0; j<row.transform.childCount; j++)
            {
                Transform cell = row.transform.GetChild(j);

                // Columns 0 to 4 are drawn solid black only where the ranker marks them to be
                // shown and at 33% alpha otherwise; columns 5 and up are always solid.
                bool important = (j < 5 && ScoreController.instance.ranker.show[i][j]) || (!(j < 5));
                cell.GetComponent<Text>().color = important?Color.black:new Color(0,0,0,0.33f);

                // Columns 0 to 4 take their text from the ranker's stats, and columns 5 and 6 take
                // the round points and the total from allvalues.
                cell.GetComponent<Text>().text = (j < 5)?ScoreController.instance.ranker.stats[i][j]:allvalues[i][j];
                cell.GetComponent<Text>().enabled = false;
            }
        }

        // The player at the first ranking position counts as the winner and gets the streamers.
        winningPlayer = ScoreController.instance.ranking[0];

        GetComponent<Streamers>().turnOn(winningPlayer);

        // Negative ranking entries are skipped; column 4 stays hidden when a row is revealed.
        for (int i = 0; i < ScoreController.instance.ranking.Length; i++)
        {
            int player = ScoreController.instance.ranking[i];
            if (player < 0)
                continue;
            // Once any X press has been counted, all remaining rows appear with no delay.
            if(xButtonMashedCount == 0)
            {
                yield return new WaitForSeconds(1.0f);
            }
            Transform row = Scoreboard.instance.playerRows[player].transform;
            row.GetComponent<Animator>().SetTrigger("ReEnter");
            row.GetComponent<Image>().enabled = true;

            for(int j=0; j<row.transform.childCount; j++)
            {
                if (j == 4)
                    continue;
                row.transform.GetChild(j).GetComponent<Text>().enabled = true;
            }
        }

        // Each remaining pause uses up one press if there is one. For example, 2 presses give 1,
        // then 0, and only the last wait happens; with 4 presses one is left over, so the next
        // step continues without waiting for a new press.
        if(xButtonMashedCount > 0)
        xButtonMashedCount--;

        if(xButtonMashedCount == 0)
        {
            yield return new WaitForSeconds(1.0f);
        }

        if(xButtonMashedCount > 0)
        xButtonMashedCount--;

        // Totals are recalculated only after the old totals were revealed, and column 6 is then
        // rewritten so the new scores show.
        ScoreController.instance.CalculateNewScores();

        for(int i=0; i<balls.Length; i++)
        {
            allvalues[i][6] = ""+balls[i].score;
            Transform row = Scoreboard.instance.playerRows[i].transform;
            Transform cell = row.transform.GetChild(6);
            cell.GetComponent<Text>().text = allvalues[i][6];
        }

        if(xButtonMashedCount == 0)
        {
            yield return new WaitForSeconds(1.0f);
        }
        if(xButtonMashedCount > 0)
        xButtonMashedCount--;

        Scoreboard.instance.DisplayNewRanks();

        // The next step waits for an X press before moving on.
        StartCoroutine(StartNewRoundOrEndMatchIn(1000000));
    }

    /// <summary>
    /// Set when a tie blocks the match from ending and consumed by the next StartRound.
    /// </summary>
    bool tieBreaker;

    IEnumerator StartNewRoundOrEndMatchIn(float seconds)
    {
        bool matchOver = false;
        // Every enabled match-end component is checked, and any single one reporting an end is
        // enough.
        MatchEndModifier[] modifiers = WorldModifiersList.instance.GetComponents<MatchEndModifier>();
        foreach(MatchEndModifier modifier in modifiers)
        {
            if(modifier.enabled && modifier.CheckForMatchEnd())matchOver = true;
        }

        if(matchOver)
        {
            int[] roundRanks = ScoreController.instance.ranking;
            int[] totalScoreRanks = Scoreboard.instance.GetTotalScoreRanks();
            // The round winner, the first entry of ranking, must also lead on total score, or the
            // match goes on.
            if(MatchEndFurtherConditions.leaderMustWin)
            {
                if(roundRanks[0] != totalScoreRanks[0])
                {
                    Notifications.instance.PlayerPopup(balls[totalScoreRanks[0]], "Leading, But Not Winning");
                    matchOver = false;
                }
            }
            if(MatchEndFurtherConditions.breakTies)
            {
                // Needs at least two entries in the total ranking. For example, with totals ranked
                // [2, 0, 1] and scores 10, 10, 7, players 2 and 0 get the popup and the loop stops
                // at player 1.
                if(balls[totalScoreRanks[0]].score == balls[totalScoreRanks[1]].score)
                {
                    int i = 0;
                    while(i < totalScoreRanks.Length && balls[totalScoreRanks[i]].score == balls[totalScoreRanks[0]].score)
                    {
                        Notifications.instance.PlayerPopup(balls[totalScoreRanks[i]], "Denied Victory!");
                        i++;
                    }
                    tieBreaker = true;
                    matchOver = false;
                }
            }
        }
        if(matchOver)
        {
            HoleController.instance.turnOnStars();
            GetComponent<Streamers>().turnOff();

            seconds = 10.0f;
            nextRoundImage.enabled = false;
            mainMenuImage.enabled = false;
            // Without the full version there is a 3 second delay before the main-menu prompt
            // appears.
            if(!OuyaIAP.instance.IsFullVersion())
            {
                yield return new WaitForSeconds(3.0f);
            }
            mainMenuImage.enabled = true;
        }
        else
        {
            nextRoundImage.enabled = true;
            mainMenuImage.enabled = false;
        }
        float startWaiting = Time.timeSinceLevelLoad;
        // Blocks until at least one X press has been counted, including any left over from
        // ShowScores.
        while(xButtonMashedCount == 0)
        {
            yield return new WaitForEndOfFrame();
        }
        xButtonMashedCount = 0;
        GetComponent<Streamers>().turnOff();
        scoreboardCanvas.enabled = false;
        // Only in RoundScores or MatchScores does Update count X presses, and the state is still
        // RoundScores here, so each popup can be closed with a fresh press.
        if(matchOver)
        {
            matchesPlayed++;

            // After the first and second finished matches, one popup each is shown to players
            // without the earlier-version flag.
            if(!OuyaIAP.instance.HasPlayedVersion1Before())
            {
                if(matchesPlayed == 1)
                {
                    unlockGameVariantsPopup.gameObject.SetActive(true);
                    while(xButtonMashedCount == 0)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                    unlockGameVariantsPopup.gameObject.SetActive(false);
                }
                else if(matchesPlayed == 2)
                {
                    unlockCustomGamePopup.gameObject.SetActive(true);
                    while(xButtonMashedCount == 0)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                    unlockCustomGamePopup.gameObject.SetActive(false);
                }
            }
            
            EndMatch();
        }
        else
        {
            // The state is still RoundScores, which StartRound accepts.
            StartRound();
        }
    }

    public void EndMatch()
    {
        state = State.MatchScores;
        // ReturnToMainMenu sets the state to Menu, so MatchScores does not last past this call.
        ReturnToMainMenu();
        HoleController.instance.turnOffStars();
    }

    IEnumerator ReturnToMenuIn(float seconds)
    {
        // WaitForSeconds uses scaled time, so a paused game delays the return.
        yield return new WaitForSeconds(seconds);

        ReturnToMainMenu();
    }

    /// <summary>
    /// Counts X presses on score screens; shared by Update, ShowScores and
    /// StartNewRoundOrEndMatchIn.
    /// </summary>
    int xButtonMashedCount = 0;

    public void FixedUpdate()
    {
        if(state == State.RoundIntro || state == State.Round)
        {
            // Beeps once per countdown value, because the coroutine clears beepPlayed at each
            // step; after the step at 0 no more beeps happen during the round.
            if(!beepPlayed)
            {
                AudioManager.instance.PlayStartBeep(countdown);
                beepPlayed = true;
            }

            if(countdown > 0)
            {
                countdownText.text = "Get Ready... "+countdown;
            }
            else if(countdown == 0)
            {
                countdownText.text = "GOLF!";
            }
        }
        // Clears the text in any state once the countdown is over.
        if(countdown < 0)
        {
            countdownText.text = "";
        }
    }

    public void Reset()
    {
        foreach(BallControl ball in balls)
        {
            // Every ball registers, enabled or not, before the modifier lists and the hole are
            // reset.
            ball.Register();
        }
        BallModifiersList.instance.Reset();
        WorldModifiersList.instance.Reset();
        HoleController.instance.Reset();
        for(int i=0; i<balls.Length; i++)
        {
            // Balls of disabled players are deactivated and skip their own Reset.
            balls[i].gameObject.SetActive(playersEnabled[i]);
            if(playersEnabled[i])
                balls[i].Reset();
        }
        Terraformer.instance.Reset();
        ColorManager.instance.ResetTerrain();
        ColorManager.instance.ResetColors();
        foreach(LavaMovement lava in lavas)
        {
            lava.Reset();
        }
        // The background redraw comes last, after the terrain, colour and lava resets.
        BackgroundCamera.instance.Redraw();
    }

    public Texture player1Texture;

    public Color[] playerColours;

}

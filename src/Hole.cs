/*
 * Trigger zone for a hole. Entering or leaving records or clears the time a ball went in. While a
 * ball stays inside during a round and its sunk condition holds, the ball is sunk once: its sunk
 * action runs, it is registered here and with HoleController, popups are shown for first in,
 * multiball and lucky sinks, the particles are tinted and played in the ball's colour, and victory
 * audio starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class Hole : MonoBehaviour
{

    public GameObject glow;
    public ParticleSystem particles;
    public Material particleMaterial;
    public Transform arrowParent;
    public Transform flag;
    public Bounds bounds;
    /// <summary>
    /// Player numbers already sunk in this hole, which keeps a ball from being sunk twice.
    /// </summary>
    public List<int> ballsInHole = new List<int>();



    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        BallControl ball = collider.transform.GetComponent<BallControl>();
        if (ball != null)
        {
            if (!ball.stats.sunk) //don't reanimate someone's health 
            {
                ball.enteredHoleTime = Time.timeSinceLevelLoad;
            }
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        BallControl ball = collider.transform.GetComponent<BallControl>();
        if (ball != null)
        {
            if (!ball.stats.sunk) //don't reanimate someone's health 
            {
                ball.enteredHoleTime = float.MaxValue;
            }
        }
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        // Outside the Round state nothing is counted, so balls resting in a hole between rounds
        // are ignored.
        if (GameController.instance.state != GameController.State.Round)
        {
            return;
        }

        BallControl ball = collider.transform.GetComponent<BallControl>();
        if (ball != null && ball.sunkCondition.SunkCondition() && !ballsInHole.Contains(ball.playerNumber))
        {
            //do something interesting if this is first one in the hole
            if (ballsInHole.Count == 0)
            {
                Notifications.instance.PlayerPopup(ball, "First In!");
            }

            if (ball.sunkAction != null)
            {
                ball.sunkAction.SunkAction(this);
            }

            ballsInHole.Add(ball.playerNumber);
            HoleController.instance.BallSunk(ball);


            // Multiball sinks get their own popup and skip the luck checks.
            if (ball.isMultiball)
            {
                Notifications.instance.PlayerPopup(ball, "Weight in numbers");
            }
            else if (ball.GetComponent<RandomDropIfGoingOffscreen>().dropCount >= ball.stats.sunkShots)
            {
                //can only do luck things if not sunk with multi ball
                if (ball.stats.sunkShots == 1)
                {
                    // Luck applies when random drops are at least the shot count. Example: 1 drop
                    // and 1 shot gives Pure Luck; 5 drops and 4 shots gives Bound to Happen; 2 or
                    // 3 shots give no popup.
                    Notifications.instance.PlayerPopup(ball, "Pure Luck!");
                }
                else if (ball.stats.sunkShots > 3)
                {
                    Notifications.instance.PlayerPopup(ball, "Bound to Happen Eventually!");
                }
            }



            // The ball's sprite colour is copied at half alpha onto the particle material.
            particleMaterial.color = new Color(ball.GetComponent<SpriteRenderer>().color.r, ball.GetComponent<SpriteRenderer>().color.g, ball.GetComponent<SpriteRenderer>().color.b, 0.5f);

            // This plays the first ParticleSystem found on this object or its children, which is
            // looked up here rather than taken from the particles field.
            ParticleSystem p = GetComponentInChildren<ParticleSystem>();
            p.Play();


            ball.audioScript.StopDrums();
            StartCoroutine(AudioManager.instance.PlayVictory(0.2f));
            StartCoroutine(AudioManager.instance.PlayFireworks());
            StartCoroutine(ball.audioScript.ReduceCheer(6));
        }
    }
}

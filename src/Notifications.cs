/*
 * Forwards popups either to the shared notification or to the per-player one indexed by the ball's
 * playerNumber; instance is set only once Start runs.
 */
using UnityEngine;

public class Notifications : MonoBehaviour {
    public static Notifications instance;
    public Notification globalNotification;
    public Notification[] playerNotifications;

    // Use this for initialization
    void Start () {
        instance = this;
    }

    public void GlobalPopup(string smallTitle, string bigText = "") {globalNotification.Popup(smallTitle, bigText);}
    public void PlayerPopup(BallControl ball, string smallTitle, string bigText = "") {playerNotifications[ball.playerNumber].Popup(smallTitle, bigText);}
}

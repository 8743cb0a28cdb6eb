using UnityEngine;

/// <summary>
/// A ball that leaves the screen's sides drops back in from the top at a random x, unless
/// RespawnIfOffscreen is sending it to its tee instead. dropCount counts the drops this round.
/// </summary>
public class RandomDropIfGoingOffscreen : MonoBehaviour
{
    public int dropCount;

    private BallControl ball;
    private int round;

    void Start()
    {
        ball = GetComponent<BallControl>();
    }

    void Update()
    {
        if (GameController.instance.round != round)
        {
            round = GameController.instance.round;
            dropCount = 0;
        }

        if (GetComponent<RespawnIfOffscreen>().enabled)
            return;

        Rect screen = Utils.ScreenRectInWorldCoords();
        if (transform.position.x < screen.xMin || transform.position.x > screen.xMax)
        {
            transform.position = new Vector2(Random.Range(screen.xMin + 1, screen.xMax - 1), screen.yMax);
            ball.rigidbody.velocity = new Vector2(0, ball.rigidbody.velocity.y);
            dropCount++;
        }
    }
}

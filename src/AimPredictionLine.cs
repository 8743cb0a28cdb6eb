using UnityEngine;

/// <summary>
/// While its ball aims, draws the shot's predicted flight in the ball's LineRenderer, unless the
/// ball has NoAimPredict.
/// </summary>
public class AimPredictionLine : MonoBehaviour
{
    public int points = 20;
    public float timeStep = 0.05f;

    private BallControl ball;
    private LineRenderer line;

    void Start()
    {
        ball = GetComponent<BallControl>();
        line = GetComponent<LineRenderer>();
    }

    void LateUpdate()
    {
        NoAimPredict noAimPredict = GetComponent<NoAimPredict>();
        if (!ball.IsPlayerAiming() || (noAimPredict != null && noAimPredict.enabled))
        {
            line.SetVertexCount(0);
            return;
        }

        line.enabled = true;
        line.SetVertexCount(points);
        Vector2 start = transform.position;
        Vector2 velocity = ball.GetAimVector();
        for (int i = 0; i < points; i++)
        {
            float t = i * timeStep;
            line.SetPosition(i, start + velocity * t + Physics2D.gravity * (0.5f * t * t));
        }
    }
}

using UnityEngine;

/// <summary>
/// The marker that shows a ball is ready to shoot, in its player's colour.
/// </summary>
public class PingScript : MonoBehaviour
{
    public void StartPing(int player)
    {
        SpriteRenderer marker = GetComponent<SpriteRenderer>();
        marker.color = GameController.instance.playerColours[player];
        marker.enabled = true;
        transform.position = GameController.instance.balls[player].transform.position;
    }

    public void StopPing()
    {
        GetComponent<SpriteRenderer>().enabled = false;
    }
}

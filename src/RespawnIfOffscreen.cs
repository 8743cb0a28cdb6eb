using UnityEngine;

/// <summary>
/// Enabled by RespawnOnEdge: a ball that leaves the screen returns to its tee.
/// </summary>
public class RespawnIfOffscreen : MonoBehaviour
{
    void Update()
    {
        // Follows the modifier, which does not switch this off itself when a later round drops it.
        if (!GetComponent<RespawnOnEdge>().enabled)
        {
            enabled = false;
            return;
        }

        Rect screen = Utils.ScreenRectInWorldCoords();
        if (!screen.Contains(transform.position))
            GetComponent<BallControl>().RespawnAtTee();
    }
}

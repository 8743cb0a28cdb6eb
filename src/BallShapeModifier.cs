/*
 * Activates only the chosen shape among its siblings and makes that shape's collider the ball's
 * active collider.
 */
using UnityEngine;

public class BallShapeModifier : BallModifier
{
    public Transform obj;

    protected override void EnableModifier()
    {
        foreach (Transform child in obj.parent)
        {
            child.gameObject.SetActive(child == obj);
        }

        this.ball.collider2D = obj.GetComponent<Collider2D>();
    }
}

/*
 * Gives the ball a fresh physics material with the configured bounciness, carrying over the
 * friction of the material it replaces.
 */
using UnityEngine;

public class BallBounciness : BallModifier
{
    public float bounciness;
    private Collider2D ballCollider;
    private PhysicsMaterial2D newMaterial;

    protected override void EnableModifier()
    {
        base.EnableModifier();

        ballCollider = this.ball.collider2D;
        newMaterial = new PhysicsMaterial2D();
        newMaterial.bounciness = this.bounciness;
        // Friction is read from the collider's current shared material, so one must already be
        // assigned.
        newMaterial.friction = this.ballCollider.sharedMaterial.friction;
        this.ballCollider.sharedMaterial = this.newMaterial;
        
        //Reset the collider for the proper bounciness
        ballCollider.enabled = false;
        ballCollider.enabled = true;
    }

    public override void SetValue(float value)
    {
        bounciness = value;
    }
}

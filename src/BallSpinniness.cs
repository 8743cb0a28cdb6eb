/*
 * Applies the chosen value as the ball rigidbody's angular drag, so higher values damp spinning
 * faster.
 */
using UnityEngine;

public class BallSpinniness : BallModifier
{
    public float spinniness;

    protected override void EnableModifier()
    {
        base.EnableModifier();

        this.ball.rigidbody.angularDrag = spinniness;
    }

    public override void SetValue(float value)
    {
        spinniness = value;
    }
}

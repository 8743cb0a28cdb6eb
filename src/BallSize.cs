/*
 * Scales this object uniformly to the chosen size, and setting a value also passes the size to the
 * ball's audio.
 */
using UnityEngine;

public class BallSize : BallModifier
{
    public float size;
    public BallAudio audioScript;

    protected override void EnableModifier()
    {
        base.EnableModifier();

        this.transform.localScale = Vector3.one * size;
    }

    public override void SetValue(float value)
    {
        this.size = value;
        this.audioScript.SetSize(this.size);
    }
}

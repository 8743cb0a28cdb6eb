/*
 * On enable, sets the vertical part of global 2D gravity to gravityValue and leaves the horizontal
 * part, which the wind modifier writes, as it was.
 */
using UnityEngine;

public class GravitySwitch : WorldModifier
{
    public float gravityValue;

    protected override void EnableModifier() {
		base.EnableModifier();
        Vector2 gravity = Physics2D.gravity;
        gravity.y = gravityValue;
        Physics2D.gravity = gravity;
    }

    #region implicit (with () )
    public override void SetValue( float value ) {
        gravityValue = value;
    }
    #endregion
}

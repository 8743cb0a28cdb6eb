/*
 * Toggles whether objects on physics layer 11 collide with one another, chosen by mode when the
 * modifier is enabled. SetValue picks the mode from a float, and the choice stays in Physics2D's
 * global layer matrix until it is changed again.
 */
using UnityEngine;

public class BallInteractionWorld : WorldModifier
{
	public enum Mode {
		PassThrough,
		Collide
	};
	public Mode mode;

    public static BallInteractionWorld instance;

    public const int LAYER = 11;

    /// <summary>
    /// Each Awake overwrites the static instance, so with several copies the last one to wake is
    /// kept.
    /// </summary>
    public void Awake() {
        instance = this;
    }

    protected override void EnableModifier() {
		switch ( mode ) {
			case Mode.Collide:
			    Physics2D.IgnoreLayerCollision( BallInteractionWorld.LAYER, BallInteractionWorld.LAYER, false );
				break;
			case Mode.PassThrough:
			    Physics2D.IgnoreLayerCollision( BallInteractionWorld.LAYER, BallInteractionWorld.LAYER, true );
				break;
		}
		base.EnableModifier();
	}
	
	#region implicit (with () )
	public override void SetValue (float value) {
		// The float is truncated and cast to the enum: 0 gives PassThrough and 1 gives Collide;
		// other values match neither case in EnableModifier, so collision is left unchanged.
		mode = (Mode)((int)value);
	}
	#endregion
}

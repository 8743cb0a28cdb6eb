/*
 * When on, switches on the fog camera and scales each ball's FogOfWarMask child uniformly by
 * radius; when off, switches the camera off. SetValue sets only the radius.
 */
using UnityEngine;

public class FogOfWar : WorldModifier
{
    public bool on;
    public float radius;

    protected override void EnableModifier() {
		base.EnableModifier();
        if ( on ) {
            FogOfWarCamera.instance.Enable();
            foreach ( BallControl ball in GameController.instance.balls ) {
                Transform trans = ball.transform.FindChild( "FogOfWarMask" ).transform;
                // For example, radius 3 gives a local scale of (3, 3, 3).
                trans.localScale = Vector3.one * radius;
            }
        }
        else {
            FogOfWarCamera.instance.Disable();
        }
    }

	#region implicit (with () )
	public override void SetValue (float value) {
		radius = value;
	}
	#endregion
}

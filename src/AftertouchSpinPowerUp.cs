/*
 * While held, spins the ball opposite to the aim vector's horizontal part, scaled by strength.
 */
using UnityEngine;

public class AftertouchSpinPowerUp : PowerUp
{

    protected override void PowerUpActionHold()
    {
        ball.rigidbody.AddTorque(-ball.GetAimVector().x * this.GetStrength()*0.01f);
    }

}

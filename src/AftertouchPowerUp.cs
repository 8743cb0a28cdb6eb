/*
 * While the power-up is held, pushes the ball along its aim vector, scaled by strength.
 */
using UnityEngine;

public class AftertouchPowerUp : PowerUp
{

    protected override void PowerUpActionHold()
    {
        ball.rigidbody.AddForce(ball.GetAimVector() * this.GetStrength()*0.02f);
    }

}

/*
 * Base for button-driven power-ups. In a round, pressing circle, triangle or square after the
 * cooldown starts a use through PowerUpAction, and holding calls PowerUpActionHold each frame.
 * Release, reaching maxHoldDuration or leaving the round ends the use in Up, which calls
 * PowerUpActionUp, spends a use and restarts the cooldown.
 */
using UnityEngine;


public class PowerUp : BallModifier
{
	public float[] strengthValues;
	
	private float powerupLastApplied;
	public float maxHoldDuration = 1;
	private bool powerDown;
	private float holdStart = 0;


	public float GetStrength()
	{
		// powerupStrength must be a valid index into strengthValues.
		return this.strengthValues[this.ball.powerupStrength];
	}

	protected virtual void PowerUpAction()
	{
	}


	protected virtual void PowerUpActionHold()
	{
	}
	protected virtual void PowerUpActionUp()
	{
	}

	public virtual void Reset() {
		// float.MinValue lets the cooldown check pass at once.
		this.powerupLastApplied = float.MinValue;
	}


	protected virtual void Update()
	{
		if (GameController.instance.state == GameController.State.Round)
		{
			if (this.ball.powerupUsesRemaining <= 0)
			{
				this.powerDown = false;
			} 
			else
			{
				if (this.PowerUpButtonPressed() && this.CooldownOver())
				{
					this.holdStart = Time.time;
					this.PowerUpAction();
				}
				if (this.holdStart > 0 && this.PowerUpButtonHeld())
				{
					this.PowerUpActionHold();
					this.powerDown = true;
					// For example, with maxHoldDuration 1, a press at time 10 forces Up on the
					// first frame at or after time 11.
					if (Time.time - this.holdStart >= this.maxHoldDuration)
					{
						this.Up();
					}
				}
				else
				{
					if (this.powerDown)
					{
						this.Up();
					}
				}
			}
		}
		else
		{
			if (this.powerDown)
			{
				this.Up();
			}
		}
	}
	private void Up() {
		this.PowerUpActionUp();
		this.powerDown = false;
		this.ball.powerupUsesRemaining--;
		this.holdStart = 0;
		this.powerupLastApplied = Time.time;
	}

	private bool PowerUpButtonPressed()
	{
		return this.ball.controller.circle || this.ball.controller.triangle || this.ball.controller.square;
	}

	private bool PowerUpButtonHeld()
	{
		return this.ball.controller.circle_hold || this.ball.controller.triangle_hold || this.ball.controller.square_hold;
	}

	private bool CooldownOver()
	{
		return Time.time -  this.powerupLastApplied > this.ball.powerupCooldownTime;
	}
}

/*
 * Picks a wind direction when enabled: horizontal gravity becomes half of windRange, with a 50%
 * chance of a flipped sign. The weather particles are switched on to match unless the range is
 * zero.
 */
using UnityEngine;

public class RandomWindController : WorldModifier
{
    public float windRange;
    public int windSpeed;

    protected override void EnableModifier() {
		base.EnableModifier();
        Vector2 gravity = Physics2D.gravity;

        float chance = UnityEngine.Random.Range(0f, 1f);

        if (chance < 0.5f) {
            // The flip is stored back in windRange, so it carries into later uses of the field.
            windRange = -1 * windRange;
        }

        gravity.x = windRange/2;

        // Only the exact values 2, 4 and 8 choose a windSpeed; any other value leaves it as it
        // was. For example, windRange 4 gives gravity.x 2, windSpeed 1 and turnOn(16, 1, 1).
        if (windRange == 2) {
            windSpeed = 0;
        }

        if (windRange == 4) {
            windSpeed = 1;
        }

        if (windRange == 8) {
            windSpeed = 2;
        }

        if (windRange != 0)
        {
            WeatherParticles.instance.turnOn(windRange * 4, windRange / 4, windSpeed);
        }
        Physics2D.gravity = gravity;
    }

    #region implicit (with () )
    public override void SetValue( float value ) {
        windRange = value;
    }
    #endregion
}

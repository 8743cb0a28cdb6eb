/*
 * A world modifier that switches the season when enabled: -1 picks a random season, and any other
 * value is truncated to a season index.
 */
using UnityEngine;

public class BackgroundSwitch : WorldModifier
{
    public float backgroundID;

	protected override void EnableModifier()
    {
        base.EnableModifier();
        if(backgroundID == -1)
        {
            ColorManager.instance.SetRandomSeason();
        } else
        {
            ColorManager.instance.SetSeason((int)backgroundID);
        }
    }

    public override void SetValue(float value)
    {
        backgroundID = value;
    }
}

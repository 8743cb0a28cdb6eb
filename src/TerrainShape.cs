/*
 * SetValue picks the shared static curve from shapes by truncated index; for example, 1.9 selects
 * shapes[1].
 */
using UnityEngine;

public class TerrainShape : WorldModifier
{
    public AnimationCurve[] shapes;
    public static AnimationCurve basicShape;

    #region implicit (with () )
    public override void SetValue( float value ) {
        basicShape = shapes[(int)value];
    }
    #endregion
}

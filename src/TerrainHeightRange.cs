/*
 * SetValue stores the value in a static field shared by every instance.
 */
using UnityEngine;

public class TerrainHeightRange : WorldModifier
{
    public static float maxHeight;

	#region implicit (with () )
	public override void SetValue (float value) {
		maxHeight = value;
	}
	#endregion
}

using System;

/// <summary>
/// Zoom field-of-view values that a gun adds to the sniper's list.
/// </summary>
[Serializable]
public class zoomArrays
{
    public float[] zValues;
}

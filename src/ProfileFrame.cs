using UnityEngine;

/// <summary>
/// A plain data record describing one profile frame.
/// </summary>
public class ProfileFrame
{
    /// <summary>
    /// Profile Frame ID
    /// </summary>
    public int ID;

    /// <summary>
    /// Protile Frame Version
    /// </summary>
    public int Version;

    /// <summary>
    /// Profile Frame Description
    /// </summary>
    public string Description;
}

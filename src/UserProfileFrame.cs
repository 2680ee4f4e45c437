using UnityEngine;

/// <summary>
/// Records which frame a user owns and whether it is the one in use.
/// </summary>
public class UserProfileFrame
{
    /// <summary>
    /// Profile ID
    /// </summary>
    public int ID;

    /// <summary>
    /// If Selected is true, the profile frame is used; false means it is not used
    /// </summary>
    public bool Selected;
}

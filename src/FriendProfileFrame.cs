/*
 * Pairs a friend identifier with the numeric ID of a profile frame.
 */
using UnityEngine;

public class FriendProfileFrame
{
    public string FriendID;
    public int ProfileID;
}

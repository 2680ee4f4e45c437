/*
 * Lazy singleton whose Rewards list, filled from outside, is searched to map a reward ID to the
 * Transform named "Reward" plus that ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardManager : MonoBehaviour
{
    static RewardManager _instance;
    public static RewardManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<RewardManager>();
                if (_instance == null)
                {
                    GameObject temp = new GameObject("RewardManager");
                    _instance = temp.AddComponent<RewardManager>();
                }
            }
            return _instance;
        }
    }

    public List<Transform> Rewards;

    /// <summary>
    /// Returns the first match, or null when none matches; for example, ID 4 matches an object
    /// named "Reward4".
    /// </summary>
    public Transform GetRewardObjectByRewardID(int RewardID)
    {
        Transform rewardObj=null;
        for (int i = 0; i < Rewards.Count; i++)
        {
            if(Rewards[i].transform.name == ("Reward" + RewardID))
            {
                rewardObj = Rewards[i];
                break;
            }
        }
        return rewardObj;
    }
}

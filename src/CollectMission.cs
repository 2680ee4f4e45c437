/*
 * Tracks a collect mission: init parses goal data into parallel arrays of keys, goal counts and
 * current counts, collectCheck advances the count of a matching key, and the queries compare each
 * count with its goal. Counts are kept as strings and parsed with int.Parse on every read. The
 * constructor only stores the mission type, and init fills the arrays only when that type is
 * GameDefine.MISSION_TYPE_COLLECT. Otherwise key stays null and isMission returns false, while the
 * other queries read key.Length and need init to have filled the arrays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollectMission 
{

  private int DATA_PUDDING_TYPE_INDEX;
  private int DATA_PUDDING_COUNT_INDEX = 1;
  private int DATA_PUDDING_CURRENT_COUNT_INDEX = 2;

  private string[]  key;
  private string[]  GoalCount;
  private string[] currentCount;

  private int mission_type;


  private List<Vector2>   _desPointArr = new List<Vector2>();
  uint CLEAR_FONT_COLOR = 0x66FF00;
  uint NORMAL_FONT_COLOR = 0xFFFF00;


	public CollectMission( int __missionData ) 
	{

		this.mission_type = __missionData;
	}


  public static int MAX_COLLECT_COUNT = 6;

  public void init( string __collectData )
  {
    int missionType = this.mission_type;

    if( missionType != GameDefine.MISSION_TYPE_COLLECT)
    {
      return;
    }

    // Entries are split on '^', and each key and goal are split on ':'; "a:10^b:5" gives keys a
    // and b with goals 10 and 5. A non-empty entry without ':' throws on curData[1], and any text
    // after a second ':' is ignored.
    string[] splitedData = __collectData.Split( '^' );
    int length = splitedData.Length;


    this.key = new string[length];
    this.GoalCount = new string[length];

    // Sized to match the keys; every entry starts at zero in the loop below.
    this.currentCount = new string[length];

    for ( int i = 0; i < length; i ++ )
    {
      string[] curData = splitedData[i].Split(':');
      this.currentCount[i] = "0";


      // An empty entry, such as all of an empty string, leaves its key and goal null.
      if( splitedData[i] != String.Empty )
      {
        this.key[i] = curData[0];
        this.GoalCount[i] = curData[1];
      }
    }

  }

  public bool isMission()
  {
    return ( this.key != null && this.key.Length > 0);
  }

  public bool isMissionClear()
  {
    for ( int i = 0, length = this.key.Length; i < length; i ++ )
    {
      // A null goal left by an empty entry makes int.Parse throw here.
      int goalCount = int.Parse( this.GoalCount[i] );
      int currentCount_temp = int.Parse( this.currentCount[i]);

      // A count at or above its goal counts as met. Goal 5 with count 5 or 6 passes, while goal 5
      // with count 4 returns false at once.
      if( goalCount - currentCount_temp > 0 )
      {
        return false;
      }
    }
    return true;
  }



  public List<bool>  getMissionState()
  {
    List<bool> clearList = new List<bool>();
    // Gives one flag per key, in key order, using the same rule as isMissionClear.
    for ( int i = 0, length = this.key.Length; i < length; i ++ )
    {
      int goalCount = int.Parse( this.GoalCount[i] );
      int currentCount_temp = int.Parse( this.currentCount[i] );

      if( goalCount - currentCount_temp > 0  )
      {
        clearList.Add(false);
      }
      else
      {
        clearList.Add(true);
      }
    }
    
    return clearList;
  }

  public string getMissionRemainCount( )
  {//남은 개수 보내주기
    string[] spArr = {"","","","","",""};

    string value = string.Empty;

    for ( int i = 0, length = this.key.Length; i < length; i ++ )
    {

      int goalCount   = int.Parse( this.GoalCount[i] );
      int currentCount_temp = int.Parse( this.currentCount[i] );
      
      if( value != string.Empty)
      {
        value = value + "^";
      }
      
      if( goalCount - currentCount_temp > 0 )
      {
      }
      else
      {
        continue;  //clear한것은 넘어감
      }

    }
    if( value.Length > 0 )
    {
      value = value.Substring( 0, value.Length - 1 );
    }

    return value;
  }

  public void collectCheck( string __colorType, int __x, int __y )
  {
    for ( int i = 0, length = this.key.Length; i < length; i ++ )
    {

      // Every entry whose key matches is advanced, so a key listed twice moves both, and counts
      // keep rising past the goal.
      if( this.key[i] == __colorType )
      {
        int goalCount = int.Parse( this.GoalCount[i] );
        int currentCount_temp = int.Parse( this.currentCount[i]) + 1;
        this.currentCount[i] = currentCount_temp.ToString();

        if( (goalCount - currentCount_temp) == 0 )
        {
        }
      }
    }
  }



  public List<int> getCurCountArr()
  {
    List<int> curCountArr = new List<int>();
    for ( int i = 0, length = this.key.Length; i < length; i ++ )
    {
      int currentCount_temp = int.Parse( this.currentCount[i]);


      curCountArr.Add( currentCount_temp );
    }
    
    return curCountArr;
  }

  public void imgSetting( GameObject __missionView )
  {
  }


}

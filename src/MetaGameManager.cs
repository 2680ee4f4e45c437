/*
 * Keeps a singleton that holds the meta bingo event state. It reads the event settings dictionary,
 * picks which levels count as bingo levels, sends bingo requests and parses their JSON replies
 * into tickets, boards, missions and player currency. SetMetaBingoGameInfo fills the settings and
 * then calls BuildMetaBingoGameLevelList, which combines the stage-range helpers with a day-seeded
 * random pick, so IsMetaBingoGameLevel can answer from those lists. RequestMetaBingoGame remembers
 * its parameter, and LoadMetaBingoGame passes it to CompleteRequestBingoGame after firing
 * ChangeMetaGameIconState. LoadMetaBingoGame refills the current and old board lists through
 * SetBingoBallTable, and the index lookups search those same lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DorteRia.Networks;
using DorteRia.Global;
using DorteRia.Define;
using GlobalVariable = DorteRia.Global.GlobalVariable;

/// <summary>
/// One cell of a bingo board: the ball number and whether the player has already marked it, as
/// filled by SetBingoBallTable from a board string.
/// </summary>
public class BingoBall
{
	public int Number;
	public bool Collected;

	public BingoBall()
	{

	}
}

/// <summary>
/// Unity component used as a lazily found or created singleton; all state lives on that one
/// instance, so data loaded through one caller is seen by every other.
/// </summary>
public class MetaGameManager : MonoBehaviour
{
	private static MetaGameManager _instance;

	/// <summary>
	/// Levels picked by BuildMetaBingoGameLevelList; replaced with a new list on each build.
	/// </summary>
	public List<int> MetaBingoGameLevelList = new List<int>();
	/// <summary>
	/// Levels the server reports as already played (USER_STAGE); a level listed here no longer
	/// counts as a bingo level.
	/// </summary>
	public List<int> MetaBingoGamePlayedLevelList = new List<int>();

	public bool IsMetaBingoGameEnabled = false;
	public bool IsMetaBingoLevelPlaying = false;
	public bool IsMetaBingoTicketEarned = false;

	/// <summary>
	/// Defaults used until the settings dictionary supplies BOX_MIN_LEVEL and BOX_PER_STAGE.
	/// </summary>
	public int MetaBingoGameMinLevel = 19;
	public int MetaBingoGameLevelCountPerSatge = 2;
	public int MetaBingoGameTicket = 0;
	public int MetaBingoGameEarnedTicket = 1;

	public DateTime BingoEndTime = new DateTime();
	public Action<string> CompleteRequestBingoGame;
	public Action ChangeMetaGameIconState;

	/// <summary>
	/// Both stay -1 until a reply or the settings carry state or mission_id.
	/// </summary>
	public int BingoState = -1;
	public int BingoMissionID = -1;

	public List<BingoBall> BingoBallTable = new List<BingoBall>();
	/// <summary>
	/// Board from old_board, kept beside the current board so both can be searched by ball number.
	/// </summary>
	public List<BingoBall> BingoBallTable_Old = new List<BingoBall>();
	public List<int> BingoDrawBalls = new List<int>();

	/// <summary>
	/// 25 cells of the current mission pattern, one digit per cell, parsed from mission_info; the
	/// _Next fields hold the same data from next_mission_info.
	/// </summary>
	public int[] BingoMissionPattern = new int[25];
	public string BingoMissionTitle = "Default";
	public Dictionary<int, int> BingoRewards = new Dictionary<int, int>();
	public int BingoMissionBallRange = 99;

	public int[] BingoMissionPattern_Next = new int[25];
	public string BingoMissionTitle_Next = "Default";
	public Dictionary<int, int> BingoRewards_Next = new Dictionary<int, int>();
	public int BingoMissionBallRange_Next = 99;

	/// <summary>
	/// Stays -1 until a reply carries redraw_jewel.
	/// </summary>
	public int BingoRedrawJewel = -1;

	public bool IsBingoGameInfoPopUpOpened;

	/// <summary>
	/// Parameter of the last RequestMetaBingoGame call, echoed to CompleteRequestBingoGame when the
	/// reply is loaded.
	/// </summary>
	private string CurrentParameter = string.Empty;

	public static MetaGameManager instance
	{
		get 
		{
			if( _instance == null )
			{
				// Reuses a component already in the scene before creating a new one.
				_instance = GameObject.FindObjectOfType<MetaGameManager>();

				if( _instance == null )
				{
					GameObject tTarget = new GameObject( "MetaGameManager" );
					// A GameObject named DontDestroy must exist; GameObject.Find returns null
					// otherwise and reading transform throws. Parenting under it makes the manager
					// live and die with that object.
					Transform tBase = GameObject.Find( "DontDestroy" ).transform;
					tTarget.transform.SetParent( tBase );
					_instance = tTarget.AddComponent<MetaGameManager>();
				}
			}
			
			return _instance; 
		}
	}

	/// <summary>
	/// Picks LevelCountPerStage distinct levels in each stage from the one holding StartLevel
	/// onward; earlier stages get none, and the starting stage only draws from StartLevel to its
	/// last level. With StartLevel 19 and 2 per stage: stage 1 draws 2 levels in 19..25, stage 2
	/// draws 2 in 26..40, and so on up to GAME_DEFINE.MaxStage.
	/// </summary>
	public void BuildMetaBingoGameLevelList( int LevelCountPerStage, int StartLevel )
	{
		MetaBingoGameLevelList = new List<int>();
		List<int> RandomList;

		// A StartLevel below 1 starts from stage 0; GetStageIndexByLevel(19) gives 1.
		int StartStageIndex = StartLevel < 1 ? 0 : GetStageIndexByLevel( StartLevel );

		for( int i = 0; i < GAME_DEFINE.MaxStage; i++ )
		{
			RandomList = new List<int>();
			if( StartStageIndex == i )
			{
				// The seed is the UTC day of month plus the stage index, so every call on the same
				// day rebuilds the same list, and it changes when the day changes.
				RandomList = GetRandomNumbersWithSeed( DateTime.UtcNow.Day + i, LevelCountPerStage, StartLevel, GetLastLevelNumberByStage( i ) );
				MetaBingoGameLevelList.AddRange( RandomList );
			}
			else if( StartStageIndex < i )
			{
				RandomList = GetRandomNumbersWithSeed( DateTime.UtcNow.Day + i, LevelCountPerStage, GetFirstLevelNumberByStage( i ), GetLastLevelNumberByStage( i ) );
				MetaBingoGameLevelList.AddRange( RandomList );
			}
		}
	}

	/// <summary>
	/// Applies the event settings dictionary. A missing ENABLED key or any value other than "1"
	/// disables the event; the other keys are only read while enabled, and absent keys keep their
	/// previous values.
	/// </summary>
	public void SetMetaBingoGameInfo( Dictionary< string, string > MetaBingoGameInfo )
	{
		if( MetaBingoGameInfo.ContainsKey( "ENABLED" ) )
		{
			if( MetaBingoGameInfo[ "ENABLED" ] == "1" )
			{
				IsMetaBingoGameEnabled = true;
			}
			else
			{
				IsMetaBingoGameEnabled = false;
			}

			if( IsMetaBingoGameEnabled )
			{
				if( MetaBingoGameInfo.ContainsKey( "TICKET" ) )
				{
					MetaBingoGameTicket = int.Parse( MetaBingoGameInfo[ "TICKET" ] );
				}
				if( MetaBingoGameInfo.ContainsKey( "USER_STAGE" ) )
				{
					// The played list is cleared before parsing, so it is replaced rather than
					// merged; an empty string after quotes are stripped leaves it empty. "12,20"
					// gives [12, 20].
					MetaBingoGamePlayedLevelList.Clear();

					MetaBingoGameInfo[ "USER_STAGE" ] = MetaBingoGameInfo[ "USER_STAGE" ].Replace( "\"", string.Empty );

					if( MetaBingoGameInfo[ "USER_STAGE" ] != null && MetaBingoGameInfo[ "USER_STAGE" ] != string.Empty )
					{
						string[] tArray = MetaBingoGameInfo[ "USER_STAGE" ].Split( ',' );

						for( int i = 0; i < tArray.Length; i++ )
						{
							MetaBingoGamePlayedLevelList.Add( int.Parse( tArray[ i ] ) );
						}
					}
				}

				if( MetaBingoGameInfo.ContainsKey( "BOX_MIN_LEVEL" ) )
				{
					MetaBingoGameMinLevel = int.Parse( MetaBingoGameInfo[ "BOX_MIN_LEVEL" ] );
				}
				if( MetaBingoGameInfo.ContainsKey( "BOX_PER_STAGE" ) )
				{
					MetaBingoGameLevelCountPerSatge = int.Parse( MetaBingoGameInfo[ "BOX_PER_STAGE" ] );
				}
				if( MetaBingoGameInfo.ContainsKey( "MISSION_ID" ) )
				{
					BingoMissionID = int.Parse( MetaBingoGameInfo[ "MISSION_ID" ].Replace( "\"", string.Empty ) );
				}
				if( MetaBingoGameInfo.ContainsKey( "END_DATETIME" ) )
				{
					BingoEndTime = Convert.ToDateTime( MetaBingoGameInfo[ "END_DATETIME" ].Replace( "\"", string.Empty ) );
				}
			}

			// Built after the min level and count per stage are read, so it uses the new values.
			if( IsMetaBingoGameEnabled )
			{
				BuildMetaBingoGameLevelList( MetaBingoGameLevelCountPerSatge, MetaBingoGameMinLevel );
			}
		}
		else
		{
			IsMetaBingoGameEnabled = false;
		}
	}
	
	/// <summary>
	/// True only while the event is enabled and the level is in the picked list and not yet played.
	/// </summary>
	public bool IsMetaBingoGameLevel( int CurrentLevel )
	{
		if( IsMetaBingoGameEnabled && MetaBingoGameLevelList.Contains( CurrentLevel ) == true && MetaBingoGamePlayedLevelList.Contains( CurrentLevel ) == false )
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Builds the post fields: the access token when logged in, otherwise the device ids, plus the
	/// guest uid when isFBLogin is set.
	/// </summary>
	public void RequestMetaBingoGame( string Parameter )
	{
		// Stored so LoadMetaBingoGame can hand it to CompleteRequestBingoGame.
		CurrentParameter = Parameter;

		var tDictionary = new Dictionary< string, string >();

		if( GlobalVariable.c_gv.bLogin == true )
		{
			tDictionary.Add( "access_token", c_facebook.s_userAccessToken );
		}
		else
		{
			tDictionary.Add( "unique_id", GlobalVariable.c_gv.sUnique_id );
			tDictionary.Add( "ccid", GlobalVariable.c_gv.sCid );
			
			if( GlobalVariable.c_gv.isFBLogin == true ) 
			{
				tDictionary.Add( "uid", GlobalVariable.c_gv.sGuest_uid );
			}
		}

		tDictionary.Add( "device", "android" );
		tDictionary.Add( "userversion", 162.ToString() );
        
        tDictionary.Add("pt", Parameter);

        // A redraw request sends the current draw balls comma-joined with no trailing comma, so
        // [3, 17, 42] becomes "3,17,42".
        if (Parameter == "redraw")
        {
            string tBingoDrawBalls = string.Empty;
            for (int i = 0; i < BingoDrawBalls.Count; i++)
            {
                tBingoDrawBalls += BingoDrawBalls[i].ToString() + (i == BingoDrawBalls.Count - 1 ? string.Empty : ",");
            }
            tDictionary.Add("redraw_balls", tBingoDrawBalls);
        }

        c_network.setPost( c_url.EVENT_META_BINGO, tDictionary, 77, true );
	}
	
	/// <summary>
	/// Parses a bingo reply by walking its top-level keys in order. The result flag starts true and
	/// is updated when the result key is met, so keys before result are always applied and keys
	/// after a failing result are skipped. Without a result field nothing is parsed. The two
	/// callbacks fire whether or not anything was applied, if they are set.
	/// </summary>
	public void LoadMetaBingoGame( string JSONData )
	{
		var tJsonData = new JSONObject( JSONData );
		bool result = true;

		if( tJsonData.HasField( "result" ) )
		{
			for( int i = 0; i < tJsonData.list.Count; i++ )
			{
				string key = tJsonData.keys[ i ];
				JSONObject j = tJsonData.list[ i ];

				if( key == "result" )
				{
					// The numeric result is compared as text with 1; any other value turns off the
					// keys that follow.
					result = j.n.ToString() == "1" ? true : false;
				}
				
				if( result == true )
				{
					if( key == "state" )
					{
						BingoState = ( int ) j.n;
					}
					if( key == "user_info" )
					{
						for( int k = 0; k < j.list.Count; k++ )
						{
							string key2 = j.keys[ k ];
							JSONObject j2 = j.list[ k ];

							if( key2 == "mission_id" )
							{
								// Mission id, ticket and end date arrive as strings and have their
								// quotes stripped before parsing.
								BingoMissionID = int.Parse( j2.str.Replace( "\"", string.Empty ) );
							}
							if( key2 == "ticket" )
							{
								MetaBingoGameTicket = int.Parse( j2.str.Replace( "\"", string.Empty ) );
							}
							if( key2 == "end_date" )
							{
								BingoEndTime = Convert.ToDateTime( j2.str.Replace( "\"", string.Empty ) );
							}
						}
					}
					if( key == "user_board" )
					{
						for( int k = 0; k < j.list.Count; k++ )
						{
							string key2 = j.keys[ k ];
							JSONObject j2 = j.list[ k ];
							
							if( key2 == "board_pattern" )
							{
								SetBingoBallTable( j2, true );
							}
						}
					}
					if( key ==  "mission_info" )
					{
						for( int k = 0; k < j.list.Count; k++ )
						{
							string key2 = j.keys[ k ];
							JSONObject j2 = j.list[ k ];
							
							if( key2 == "pattern" )
							{
								// The pattern string must hold at least 25 digits, one character
								// per cell, so "10001..." sets cell 0 to 1 and cells 1 to 3 to 0.
								string tPattern = j2.str.Replace( "\"", string.Empty );;
								for( int l = 0; l < 25; l++ )
								{
									BingoMissionPattern[ l ] = int.Parse( tPattern.Substring( l, 1 ) );
								}
							}
							if( key2 == "title" )
							{
								BingoMissionTitle = j2.str.Replace( "\"", string.Empty );
							}
							if( key2 == "rewards" )
							{
								// Cleared first so Add does not meet keys left from an earlier
								// reply; reward keys are parsed from text, values read as numbers.
								BingoRewards.Clear();
								for( int l = 0; l < j2.list.Count; l++ )
								{
									BingoRewards.Add( int.Parse( j2.keys[ l ] ), ( int ) j2.list[ l ].n );
								}
							}
							if( key2 == "ball_range" )
							{
								BingoMissionBallRange = int.Parse( j2.str.Replace( "\"", string.Empty ) );
							}
						}
					}
					// Only an object is read; any other type leaves the next-mission fields as
					// they were.
					if( key == "next_mission_info" && j.type == JSONObject.Type.OBJECT )
					{
						for( int k = 0; k < j.list.Count; k++ )
						{
							string key2 = j.keys[ k ];
							JSONObject j2 = j.list[ k ];
							
							if( key2 == "pattern" )
							{
								// An empty quoted string resets the next pattern to 25 zeros
								// instead of parsing.
								if( j2.str == "\"\"" )
								{
									BingoMissionPattern_Next = new int[ 25 ];
								}
								else
								{
									string tPattern = j2.str.Replace( "\"", string.Empty );;
									for( int l = 0; l < 25; l++ )
									{
										BingoMissionPattern_Next[ l ] = int.Parse( tPattern.Substring( l, 1 ) );
									}
								}
							}
							if( key2 == "title" )
							{
								BingoMissionTitle_Next = j2.str.Replace( "\"", string.Empty );
							}
							if( key2 == "rewards" )
							{
								BingoRewards_Next.Clear();
								// Rewards stay empty when the value is not an object.
								if( j2.type == JSONObject.Type.OBJECT )
								{
									for( int l = 0; l < j2.list.Count; l++ )
									{
										BingoRewards_Next.Add( int.Parse( j2.keys[ l ] ), ( int ) j2.list[ l ].n );
									}
								}
							}
							if( key2 == "ball_range" )
							{
								BingoMissionBallRange_Next = int.Parse( j2.str.Replace( "\"", string.Empty ) );
							}
						}
					}

                    // Numeric fields from here on accept either a JSON number or a quoted string.
                    if (key == "redraw_jewel")
                    {
                        if (j.IsNumber)
                        {
                            BingoRedrawJewel = (int)j.n;
                        }
                        if (j.IsString)
                        {
                            BingoRedrawJewel = int.Parse(j.str.Replace("\"", string.Empty));
                        }
                    }

					if( key == "draw_balls" )
					{
						BingoDrawBalls.Clear();
						// Replaces the draw balls with the comma-separated list in the reply.
						string[] tDrawBallArray = j.str.Replace( "\"", string.Empty ).Split( new char[]{ ',' } );
						for( int l = 0; l < tDrawBallArray.Length; l++ )
						{
							BingoDrawBalls.Add( int.Parse( tDrawBallArray[ l ] ) );
						}
					}
					// old_board fills the old table; new_board and user_board.board_pattern fill
					// the current one.
					if( key == "old_board" )
					{
						SetBingoBallTable( j, false );
					}
					if( key == "new_board" )
					{
						SetBingoBallTable( j, true );
					}
					if( key == "jewel" )
					{
						if( j.IsNumber )
						{
							GlobalVariable.c_gv.myInfo.jewel = ( int ) j.n;
						}
						if( j.IsString )
						{
							GlobalVariable.c_gv.myInfo.jewel = int.Parse( j.str.Replace( "\"", string.Empty ) );
						}

						// Refreshes the lobby display after the stored value changes; coin does
						// the same below.
						c_network.RefreshJewelOnLobbyUI();
					}
                    if (key == "coin")
                    {
                        if (j.IsNumber)
                        {
                            GlobalVariable.c_gv.myInfo.coin = (int)j.n;
                        }
                        if (j.IsString)
                        {
                            GlobalVariable.c_gv.myInfo.coin = int.Parse(j.str.Replace("\"", string.Empty));
                        }

                        c_network.RefreshCoinOnLobbyUI();
                    }
					if( key == "bingo_ticket" )
					{
						if( j.IsNumber )
						{
							MetaBingoGameTicket = ( int ) j.n;
						}
						if( j.IsString )
						{
							MetaBingoGameTicket = int.Parse( j.str.Replace( "\"", string.Empty ) );
						}
					}
					if( key == "ITEMINFO" )
					{
						c_xml.LoadItemInfoByJSON( j );
					}
                    // Adds at most one new frame per reply: the first id not already known.
                    if( key == "user_profile_frame" )
                    {
                        int tNewProfileFrameID = GetNewUserProfileFrameID( j );
                        if( tNewProfileFrameID != -1 )
                        {
                            ProfileFrameManager.instance.AddUserProfileFrame( tNewProfileFrameID );
                        }
                    }
				}
			}
		}
		
		// Icon state is refreshed before the completion callback receives the request parameter.
		if( ChangeMetaGameIconState != null )
		{
			ChangeMetaGameIconState();
		}

		if( CompleteRequestBingoGame != null )
		{
			CompleteRequestBingoGame( CurrentParameter );
		}
	}

	/// <summary>
	/// Rebuilds one board from a comma-separated string; an M in an entry marks the ball collected.
	/// "5,M12,33" gives 5 uncollected, 12 collected and 33 uncollected. IsNew picks the current
	/// table, otherwise the old one, and only that table is cleared.
	/// </summary>
	private void SetBingoBallTable( JSONObject _obj, bool IsNew )
	{
		if( IsNew )
		{
			BingoBallTable.Clear();
		}
		else
		{
			BingoBallTable_Old.Clear();
		}

		string tBoardPattern = _obj.str.Replace( "\"", string.Empty );
		string[] tPatternArray = tBoardPattern.Split( new char[]{ ',' } );
		for( int l = 0; l < tPatternArray.Length; l++ )
		{
			BingoBall bingoBall = new BingoBall();
			
			if( tPatternArray[ l ].Contains( "M" ) == true )
			{
				bingoBall.Number = int.Parse( tPatternArray[ l ].Replace( "M", string.Empty ) );
				bingoBall.Collected = true;
			}
			else
			{
				bingoBall.Number = int.Parse( tPatternArray[ l ] );
				bingoBall.Collected = false;
			}
			
			if( IsNew )
			{
				BingoBallTable.Add( bingoBall );
			}
			else
			{
				BingoBallTable_Old.Add( bingoBall );
			}
		}
	}

    /// <summary>
    /// Returns the first profile_frame_id in the nested objects that c_xml.UserProfileFrameInfoObj
    /// does not yet contain, or -1 when every id is known or none is present; non-object entries
    /// are skipped.
    /// </summary>
    private int GetNewUserProfileFrameID( JSONObject _obj )
    {
        int tNewProfileFrameID = -1;
        for( int i= 0; i < _obj.list.Count; i++ )
        {
            JSONObject j = _obj.list[ i ];
            if( j.type == JSONObject.Type.OBJECT )
            {
                for( int ii = 0; ii < j.list.Count; ii++ )
                {
                    if( j.keys[ ii ] == "profile_frame_id" && c_xml.UserProfileFrameInfoObj.ContainsKey( j.list[ ii ].str ) == false )
                    {
                        tNewProfileFrameID = int.Parse( j.list[ ii ].str );
                        return tNewProfileFrameID;
                    }
                }
            }
        }

        return tNewProfileFrameID;
    }
	
	/// <summary>
	/// Index of the first ball with this number in the current board, or -1 when absent.
	/// </summary>
	public int GetBingoBallIndexByBallNumber( int BallNumber )
	{
		return BingoBallTable.FindIndex( ( BingoBall x ) =>
		                                {
			return x.Number == BallNumber;
		} );
	}

    public int GetBingoBallOldIndexByBallNumber( int BallNumber )
    {
        return BingoBallTable_Old.FindIndex( ( BingoBall x ) =>
                                        {
            return x.Number == BallNumber;
        } );
    }
	
	/// <summary>
	/// Returns Count distinct integers in MinNumber..MaxNumber inclusive. Setting
	/// UnityEngine.Random.seed makes the same seed give the same list. Count is clamped to the
	/// range size, so asking for 5 from 19..21 returns 3 numbers; duplicates are drawn again until
	/// enough distinct values exist.
	/// </summary>
	public static List<int> GetRandomNumbersWithSeed( int SeedNumber, int Count, int MinNumber, int MaxNumber )
	{
		List<int> RandomList = new List<int>();
		UnityEngine.Random.seed = SeedNumber;
		if( Count > ( MaxNumber - MinNumber + 1 ) )
		{
			Count = ( MaxNumber - MinNumber + 1 );
		}
		
		for( int i = 0; i < Count; )
		{
			// The int overload of Range excludes its upper bound, hence MaxNumber + 1.
			int RandomNum = UnityEngine.Random.Range( MinNumber, MaxNumber + 1 );
			if( RandomList.Contains( RandomNum ) == false )
			{
				RandomList.Add( RandomNum );
				++i;
			}
		}
		
		return RandomList;
	}
	
	/// <summary>
	/// Stage 0 covers levels 1..10 and each later stage 15 levels: stage 1 is 11..25, stage 2 is
	/// 26..40.
	/// </summary>
	public static int GetFirstLevelNumberByStage( int StageIndex )
	{
		return StageIndex == 0 ? 1 : ( StageIndex - 1 ) * 15 + 10 + 1;
	}
	
	public static int GetLastLevelNumberByStage( int StageIndex )
	{
		return StageIndex * 15 + 10;
	}
	
	/// <summary>
	/// Inverse of the stage ranges: level 10 gives 0, level 11 gives (10 - 10) / 15 + 1 = 1, and
	/// level 26 gives 2.
	/// </summary>
	public static int GetStageIndexByLevel( int LevelNum )
	{
        int tStageIndex = -1;
		int tLevel = LevelNum - 1;
		if( tLevel < 10 )
		{
			tStageIndex = 0;
		}
		else
		{
			tStageIndex = ( tLevel - 10 ) / 15 + 1;
		}
		
		return tStageIndex;
	}

	/// <summary>
	/// Drops the delegates so the manager holds no references to subscribers once destroyed.
	/// </summary>
	void OnDestroy()
	{
		if( CompleteRequestBingoGame != null )
		{
			CompleteRequestBingoGame = null;
		}
		if( ChangeMetaGameIconState != null )
		{
			ChangeMetaGameIconState = null;
		}
	}
}

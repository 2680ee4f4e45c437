/*
 * Sends the game's HTTP requests through BestHTTP and applies each reply to the shared state in
 * c_gv, c_xml and the lobby or in-game UI. setPost adds ca_unique_id, decides whether local save
 * data can answer the command instead, shows a loading overlay and builds one static request,
 * which Update sends on the next frame. OnRequestFinished reads the command and zip mode back from
 * the request's Tag, passes a good reply to ProcessRecvData, and on failure falls back to
 * ProcessLocalData, offline login or a connection popup. The flags bNetwork, c_gv.bConnect,
 * isLocalPlayGameStart and willLocalPacketSync carry state between these calls.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using JsonFx.Json;
using System.Security.Cryptography;
using BestHTTP;
using Ionic.Zlib;
using DorteRia.Global.Define;
using DorteRia.Global.GlobalVariable;
using DorteRia.Util;
using DorteRia.Data;
using System;

namespace DorteRia.Networks
{
	/// <summary>
	/// Kept as a MonoBehaviour only for Start and Update; all state and entry points are static, so
	/// every instance shares the one pending request.
	/// </summary>
	public class c_network : MonoBehaviour
	{
		/// <summary>
		/// SET_PROFILE_FRAME holds 76, the same number ProcessRecvData handles as a literal case to
		/// load the profile frame reply.
		/// </summary>
		public enum ServerAPI { SET_PROFILE_FRAME = 76 }

		/// <summary>
		/// The events are parameterless; where this class raises one, the call is null-checked so
		/// having no subscriber is allowed, and it comes after the reply or local fallback has
		/// updated the shared state.
		/// </summary>
		public delegate void AppRequestOK();
		public static event AppRequestOK onCompleteAppRequestEvent;
		public static event AppRequestOK onCompleteKeyEvent;
		public static event AppRequestOK onCompleteOpenGateEvent;
		public static event AppRequestOK onCompleteMessageEvent;
		public static event AppRequestOK onCompleteBuyItemEvent;
		public static event AppRequestOK onCompleteRequestPopupEvent;
		public static event AppRequestOK onCompleteGameEndEvent;
		public static event AppRequestOK onCompleteMoreLifeEvent;
		public static event AppRequestOK onComplete5MoveEvent;
		public static event AppRequestOK onCompleteSorryReward;
		public static event AppRequestOK onCompleteCandyRefresh;
		public static event AppRequestOK onCompleteWatchAd;
		public static event AppRequestOK onCompleteWelcomeBackReward;
		public static event AppRequestOK onCompleteAdReward;
		public static event AppRequestOK onCompleteThanksgivingReward;
		public static event AppRequestOK onCompleteGetEventProduct;
		public static event AppRequestOK onCompleteSetProfileFrame;


		/// <summary>
		/// Set by setPost when a request is built and cleared by Update once it is sent; while it
		/// is true setPost ignores new calls, so at most one request waits for the next frame.
		/// </summary>
		private static bool bNetwork = false;
		static WWW www;
		/// <summary>
		/// The request Update sends; setPost replaces it on each accepted call.
		/// </summary>
		static HTTPRequest request;
		/// <summary>
		/// Type and zip mode of the latest request; OnRequestFinished overwrites both from the
		/// finishing request's Tag before using them.
		/// </summary>
		static int post_type;
		static bool bZip;

		/// <summary>
		/// Invoked with true after a non-empty spin reply has been applied, and with false for a
		/// null or empty reply.
		/// </summary>
		public static Action<bool> onCompleteDailySpin;
		public static Action<bool> onCompleteIngameSpin;

		/// <summary>
		/// Chosen in setPost: true when no local save can stand in for the server, so a failed
		/// request ends in a popup rather than in the offline fallback of OnRequestFinished.
		/// </summary>
		private static bool needDisconnectPopup = false;
		/// <summary>
		/// Only cleared in this class, by a local packet reply.
		/// </summary>
		public static bool waitLocalPacketSending = false;
		/// <summary>
		/// Set when an online game start, game end, type 34 or open-gate request fails; the next
		/// successful reply then runs c_xml.SyncLocalPacket, and a local packet reply clears it.
		/// </summary>
		public static bool willLocalPacketSync = false;

		/// <summary>
		/// True after a game was started locally because the online start failed; setPost then
		/// answers types 1 and 33 locally instead of sending them, and a game start reply from the
		/// server sets it back to false.
		/// </summary>
		public static bool isLocalPlayGameStart = false;

		private static GameObject effGetJewel;
		/// <summary>
		/// Clears the queued flag so Update sends nothing until setPost builds a new request.
		/// </summary>
		void Start()
		{
			c_util.N_LOG("c_network Start");
			bNetwork = false;
		}

		/// <summary>
		/// Sends the queued request one frame after setPost. Setting c_gv.bConnect to true first
		/// keeps this from firing again until setPost or OnRequestFinished clears it.
		/// </summary>
		void Update()
		{
			if(bNetwork && c_gv.bConnect == false )
			{
				c_gv.bConnect = true;
				bNetwork = false;
				request.Send();
			}
		}

		// The two-argument form is the guest join, whose request asks for a zipped reply.
		public static void setPost(string url, Dictionary<string, string> post) { setPost(url, post, (int)NETWORK_COMMAND.JOIN, true); }

		public static void setPost(string url, Dictionary<string, string> post, int type , bool _bZip = false)
		{
			// A request already built but not yet sent wins; later calls are dropped, not queued.
			if(bNetwork == true) return;

			// The caller's ca_unique_id is kept; otherwise c_gv.sUnique_id is added to the
			// caller's own dictionary.
			if(post != null){
				if(post.ContainsKey("ca_unique_id") == false)
					post.Add("ca_unique_id", c_gv.sUnique_id);
			}


			// Stored before any early return, so c_gv describes the latest call even when it is
			// answered locally.
			c_gv.TempURL = url;
			c_gv.Temppost = post;
			c_gv.TempType = type;
			c_gv.TempbZip = _bZip;

			// No local user key, a first play with type 54 or 30, or a missing game info or map
			// file means the local save cannot stand in for the server.
			if(string.IsNullOrEmpty(c_local.LocalUserKey) || (c_data.IsFirstPlay && ( type == 54 || type == 30))
				|| !c_xml.LocalSaveObj.IsExistGameInfoAndMapFile())
			{
				needDisconnectPopup = true;

			}
			else
			{
				needDisconnectPopup = false;

				// In offline login the command is first applied to local data; only a failed local
				// user load leaves c_xml.needNetowrk true, and then the request is sent with the
				// disconnect popup as its failure path.
				if(c_gv.isOfflineLogin)
				{
					ProcessLocalData(type);

					if(!c_xml.needNetowrk)
						return;
					Loading.instance.DisableLoadingImage();

					needDisconnectPopup = true;
				}
			}

			// Online, after a locally started game, types 1 and 33 are saved as local packet data
			// and answered by ProcessLocalData without any request.
			if(!c_gv.isOfflineLogin && isLocalPlayGameStart )
			{
				if(type == 1 || type == 33)
				{
					c_xml.LocalSaveObj.SaveLocalPacketData();
					ProcessLocalData(type);
					return;		
				}
			}

			// isNetworking stays true until OnRequestFinished finishes, whatever the outcome.
			c_gv.isNetworking = true;

			// These types show no loading overlay; the others show _Loading_k when APP_COUNTY
			// equals "Kr" and _Loading otherwise, and OnRequestFinished hides it again.
			if(type == 15 || type == 39 
				|| type == (int)NETWORK_COMMAND.GAME_START_FOR_LIVES 
				|| type == (int)NETWORK_COMMAND.GAME_START || type == (int)NETWORK_COMMAND.GETMAP )
			{			
				// nothing
			}
			else
			{
				if(c_gv.APP_COUNTY == "Kr")
					Loading.instance._Loading_k.SetActive(true);
				else
					Loading.instance._Loading.SetActive(true);
			}



			c_util.N_LOG("url=" + url);
			c_util.N_LOG("setPost");
			// The single static request is replaced on every call, so Update always sends the latest
			// one.
			request = null;
			// OnRequestFinished is called for every outcome, including errors and timeouts.
			request = new HTTPRequest( new Uri(url),  OnRequestFinished);

			// Null values are logged and left out rather than passed to AddField; every other pair
			// becomes a request field.
			foreach (KeyValuePair<string, string> keypair in post)
			{
				if (keypair.Value == null) 
				{
					Debug.LogWarning(keypair.Key + " value is null");
				}
				else
				{
					request.AddField(keypair.Key, keypair.Value);
				}
				if(c_define.N_DEBUG_MODE) Debug.Log (keypair.Key+" : "+keypair.Value);
			}

			// bConnect false together with bNetwork true is the signal Update waits for.
			c_gv.bConnect = false;
			bZip = _bZip;
			bNetwork = true;	   

			// The type and zip mode also travel with the request, as a later setPost replaces both
			// while this one may still await its reply.
			post_type = type;
			request.Tag = new object[] { type, _bZip };

		}

		static void OnRequestFinished (HTTPRequest _request, HTTPResponse response)
		{
			int iError = 0;
			// From here on post_type and bZip describe the finishing request, which holds them as
			// boxed int and bool in Tag[0] and Tag[1].
			post_type = (int)((object[])_request.Tag)[0];
			bZip = (bool)((object[])_request.Tag)[1];
			// Only whether iError is nonzero matters below; states not listed in this switch leave
			// it at 0 and go straight to the final flag reset.
			switch (_request.State) {
				// The request finished without any problem.
			case HTTPRequestStates.Finished:
				// A finished request with a non-success status is treated like an error.
				if (_request.Response.IsSuccess) {

					// The body is read into a string as UTF-8, inflated with GZipStream first when
					// the request asked for a zipped reply.
					Stream out_stream = new MemoryStream(response.Data);
					if(bZip)
					{
						out_stream = new Ionic.Zlib.GZipStream(out_stream, Ionic.Zlib.CompressionMode.Decompress);
					}
					StreamReader sr = new StreamReader(out_stream,  Encoding.UTF8);
					string resultData  = sr.ReadToEnd();

					// A body containing either marker is never passed to ProcessRecvData; in the
					// lobby or in game it sets IsReconnectRequired and queues the no-internet
					// popup.
					if(resultData.Contains("hack!!") || resultData.Contains("multiple connect error") )
					{
						if(c_gv.APP_COUNTY == "Kr")
							Loading.instance._Loading_k.SetActive(false);
						else
							Loading.instance._Loading.SetActive(false);						
						if( c_gv.iGameState == STATE.LOBBY || c_gv.iGameState == STATE.INGAME)
						{
							c_gv.IsReconnectRequired = true;
							POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
						}
					}
					else
					{
						// For these types the overlay is left as it is on success; every other
						// type hides it here.
						if(post_type == 15 || post_type == 39 
							|| post_type == (int)NETWORK_COMMAND.DAILY_SPIN
							|| post_type == (int)NETWORK_COMMAND.LOCAL_PACKET_FOR_LIVES
							|| post_type == (int)NETWORK_COMMAND.LOCAL_PACKET )
						{				
							// nothing
						}
						else
						{
							if(c_gv.APP_COUNTY == "Kr")
								Loading.instance._Loading_k.SetActive(false);
							else
								Loading.instance._Loading.SetActive(false);	
						}

						// Reply handling runs before the sync check, so a local packet reply
						// clears willLocalPacketSync and SyncLocalPacket is skipped for it.
						ProcessRecvData(post_type, resultData);          

						// After a failed game or gate request, the next successful reply triggers
						// the local packet sync and hides the overlay.
						if(willLocalPacketSync)
						{
							c_xml.SyncLocalPacket();

							if(c_gv.APP_COUNTY == "Kr")
								Loading.instance._Loading_k.SetActive(false);
							else
								Loading.instance._Loading.SetActive(false);	
						}
					}

					// Dispose and this flag reset happen only on success; the same flags are reset
					// again at the end for every outcome.
					_request.Dispose();
					c_gv.isNetworking = false;
					c_gv.bLoading = false;
					c_gv.bConnect = false;

				}
				else
				{
					Debug.Log("HTTPRequestStates.Error" + response.DataAsText);
					iError = -1;
				}
				break;

				// The request finished with an unexpected error. The request's Exception property may contain more info about the error.
			case HTTPRequestStates.Error:
				Debug.Log("HTTPRequestStates.Error");
				iError = -1;
				break;

				// Connecting to the server is timed out. 
			case HTTPRequestStates.ConnectionTimedOut:
				Debug.Log("HTTPRequestStates.ConnectionTimedOut");
				iError = 1;
				break;

				// The request didn't finished in the given time.
			case HTTPRequestStates.TimedOut:
				Debug.Log("HTTPRequestStates.TimedOut");
				iError = 1;
				break;
			}    

			// On failure the loading image goes first; what follows depends on whether the player
			// is online and on the command.
			if( iError != 0 )
			{
				Debug.Log("error");
				Loading.instance.DisableLoadingImage();
				bool continueProcess = false;

				// Online game start, game end and bomb-use game end failures drop the cached game
				// info, mark the lobby as first visited, clear firstAppLaunch, save the pending
				// packet data, arm willLocalPacketSync and set isLocalPlayGameStart, so the
				// following types 1 and 33 take setPost's local path.
				if(!c_gv.isOfflineLogin)
				{
					switch(post_type)
					{
					case (int)NETWORK_COMMAND.GAME_END_WITH_BOMB_USE:
					case (int)NETWORK_COMMAND.GAME_START:
					case (int)NETWORK_COMMAND.GAME_START_FOR_LIVES:
					case (int)NETWORK_COMMAND.GAME_END:
						if(c_xml.gameInfoObj != null)
						{
							c_xml.gameInfoObj.Clear();
							c_xml.gameInfoObj = null;
						}
						c_gv.isFirstLobby = true;

						if( c_gv.iGameState == STATE.LOBBY || c_gv.iGameState == STATE.INGAME)
						{
							c_gv.IsReconnectRequired = true;
							POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
						}
						c_gv.firstAppLaunch = false;
						continueProcess = true;
						willLocalPacketSync = true;

					
						if(c_gv.APP_COUNTY == "Kr")
							Loading.instance._Loading_k.SetActive(false);
						else
							Loading.instance._Loading.SetActive(false);	

						c_xml.LocalSaveObj.SaveLocalPacketData();
						isLocalPlayGameStart = true;
						break;
					// Type 34 and open-gate failures save the packet data and apply the command
					// locally through ProcessLocalData, so play continues without the server.
					case 34:
					case (int)NETWORK_COMMAND.OPENGATE:

						continueProcess = true;
						willLocalPacketSync = true;

						if(c_gv.APP_COUNTY == "Kr")
							Loading.instance._Loading_k.SetActive(false);
						else
							Loading.instance._Loading.SetActive(false);	

						c_xml.LocalSaveObj.SaveLocalPacketData();	
						ProcessLocalData(post_type);	
						if(post_type == (int)NETWORK_COMMAND.GAME_START_FOR_LIVES ||
							post_type == (int)NETWORK_COMMAND.GAME_START)
						{
							isLocalPlayGameStart = true;
						}
						else
						{
							isLocalPlayGameStart = false;
						}
						break;
					}
				}

				if(!continueProcess)
				{

					// These types leave the overlay untouched here; the needDisconnectPopup branch
					// below hides it in any case.
					if(post_type == 15 || post_type == 39 || post_type == 0
						|| post_type == (int)NETWORK_COMMAND.NEWUSER_MAIN || post_type == (int)NETWORK_COMMAND.DAILY_SPIN
						|| post_type == (int)NETWORK_COMMAND.GAME_END || post_type == (int)NETWORK_COMMAND.GAME_END_WITH_BOMB_USE)
					{
						// nothing
					}
					else
					{
						if(c_gv.APP_COUNTY == "Kr")
							Loading.instance._Loading_k.SetActive(false);
						else
							Loading.instance._Loading.SetActive(false);	
					}

					// With no usable local data, any failure ends in the no-internet popup in the
					// lobby or in game, and in the connection-lost popup on the title, whose Retry
					// sends the request again.
					if(needDisconnectPopup)
					{
						if(c_gv.APP_COUNTY == "Kr")
							Loading.instance._Loading_k.SetActive(false);
						else
							Loading.instance._Loading.SetActive(false);	

						if( c_gv.iGameState == STATE.LOBBY || c_gv.iGameState == STATE.INGAME)
						{
							POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_NOINTERNET);
						}					
						else if(FindObjectOfType<ConnetLostPopup>() != null)
						{
							FindObjectOfType<ConnetLostPopup>().ShowPopUp();
						}

					}
					else
					{
						// With usable local data, a failed join is finished locally, which sets
						// isOfflineLogin, and a failed user main or local packet request switches
						// to offline login directly; any other command gets the no-internet popup
						// in the lobby or in game.
						if(post_type == (int)NETWORK_COMMAND.JOIN)
						{
							ProcessLocalData(post_type);
						}
						else if(post_type == (int)NETWORK_COMMAND.USER_MAIN || post_type == (int)NETWORK_COMMAND.NEWUSER_MAIN
							|| post_type == (int)NETWORK_COMMAND.LOCAL_PACKET || post_type == (int)NETWORK_COMMAND.LOCAL_PACKET_FOR_LIVES)
						{
							c_gv.isOfflineLogin = true;
						}
						else
						{
							if(c_gv.APP_COUNTY == "Kr")
								Loading.instance._Loading_k.SetActive(false);
							else
								Loading.instance._Loading.SetActive(false);	

							if( c_gv.iGameState == STATE.LOBBY || c_gv.iGameState == STATE.INGAME)
							{
								POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_NOINTERNET);
							}	


						}
					}
				}
			}

			// Runs for every outcome, so a new request can be queued afterwards.
			c_gv.isNetworking = false;
			c_gv.bLoading = false;
			c_gv.bConnect = false;
		}


		/// <summary>
		/// Applies a command to local save data in place of a server reply. needNetowrk is cleared
		/// first, so setPost sees it true only when the local user load below fails. Types with no
		/// case do nothing.
		/// </summary>
		private static void ProcessLocalData(int postType)
		{
			c_xml.needNetowrk = false;

			switch(postType)
			{
			case (int)NETWORK_COMMAND.GETMAP :
				c_xml.LoadLocalMapAll();
				break;
			case (int)NETWORK_COMMAND.NEWUSER_MAIN:
			case (int)NETWORK_COMMAND.USER_MAIN:
				// The offline login flag is set only when the local data loads, so a missing save
				// forces an online attempt. The lobby then loads the level list from the local map
				// file, as on its first visit.
				if(c_xml.loadLocalDataForNetOffline())
				{
					c_gv.isOfflineLogin = true;
					c_gv.isFirstLobby = true;
				}
				else
				{
					c_xml.needNetowrk = true;
				}
				break;
			case (int)NETWORK_COMMAND.JOIN:
				c_gv.isOfflineLogin = true;
				break;
			case (int)NETWORK_COMMAND.GAME_START_FOR_LIVES :
			case (int)NETWORK_COMMAND.GAME_START :
				StartGame();
				break;
			case (int)NETWORK_COMMAND.GAME_END_WITH_BOMB_USE :
			case (int)NETWORK_COMMAND.GAME_END :
				if(onCompleteGameEndEvent!= null) onCompleteGameEndEvent();
				break;
			case (int)NETWORK_COMMAND.OPENGATE :
				c_xml.LocalSaveOpenGateComplete();
				if(onCompleteOpenGateEvent != null) onCompleteOpenGateEvent();
				break;
			}
		}

		/// <summary>
		/// Shared end of the successful game start paths, local or online: clears bLoading and
		/// loads the GamePlay scene, passing 3 as the second argument.
		/// </summary>
		private static void StartGame()
		{            
			c_gv.bLoading = false;
			c_scenemanager.instance.MoveToScene("GamePlay", 3);

		}

		/// <summary>
		/// Parses the reply for the command postType and applies it to c_gv, c_xml and the UI;
		/// command numbers with no case are ignored.
		/// </summary>
		private static void ProcessRecvData(int postType ,string ResultData)
		{
			c_util.N_LOG("besthttp resultData: "+ ResultData);
			switch((int)postType)
			{
			// A local packet reply clears both sync flags. The stored packet file is removed
			// unless the first WATERSPLASH element has result equal to "false"; when that
			// attribute is missing the file stays too.
			case (int)NETWORK_COMMAND.LOCAL_PACKET:
			case (int)NETWORK_COMMAND.LOCAL_PACKET_FOR_LIVES:
				{
					waitLocalPacketSending = false;
					willLocalPacketSync = false;

					XmlDocument root = new XmlDocument();
					// With XmlResolver null, the parser resolves no external resources such as
					// DTDs.
					root.XmlResolver = null;
					root.LoadXml(ResultData);
					XmlNodeList waterSplashList  = root.GetElementsByTagName("WATERSPLASH");
					if( waterSplashList != null )
					{
						XmlAttribute bonusResultList = waterSplashList.Item(0).Attributes["result"];
						if( bonusResultList != null )
						{
							string result = bonusResultList.Value;
							if( result != "false" )
							{
								c_xml.LocalSaveObj.RemoveLocalPacketFile();
							}
						}
					}
					break;
				}
			case (int)NETWORK_COMMAND.GETMAP :
				c_xml.LoadMapAll(ResultData, true);
				break;
				case (int)NETWORK_COMMAND.USER_MAIN :
				// An empty user reply counts as a failed login: the account is logged out and the
				// Title object's buttons return to guest and login shown, play hidden.
				if(ResultData == string.Empty)
				{
					Debug.Log("error login for facebook");
					c_gv.bLoading = false;
					c_facebook.Logout();
					GameObject.Find("Title").GetComponent<MainTitle>().bLogin = false;
					GameObject.Find("Title").GetComponent<MainTitle>().g_GuestBtn.SetActive(true);
					GameObject.Find("Title").GetComponent<MainTitle>().g_LoginBtn.SetActive(true);
					GameObject.Find("Title").GetComponent<MainTitle>().g_PlayBtn.SetActive(false);
				}
				else
				{
					c_xml.LoadMyInfo(ResultData);
				}
				break;
			case (int)NETWORK_COMMAND.GAME_START_FOR_LIVES :
				{
					// A reply from the server means the game is no longer a local start.
					isLocalPlayGameStart = false;
					// A true result hides the overlays, drops the cached game info and, in the
					// lobby or in game, requires a reconnect with the no-internet popup; no game
					// starts. A false result copies the fields of gameInfoObj_st into the entry at
					// SELECT_LEVEL - 1, so level 5 fills index 4, then starts the game.
					if(c_xml.getGameStartXML(ResultData))
					{
						Loading.instance.DisableLoadingImage();

						if(c_gv.APP_COUNTY == "Kr")
							Loading.instance._Loading_k.SetActive(false);
						else
							Loading.instance._Loading.SetActive(false);

						if(c_xml.gameInfoObj != null)
						{
							c_xml.gameInfoObj.Clear();
							c_xml.gameInfoObj = null;
						}
						c_gv.isFirstLobby = true;

						if( c_gv.iGameState == STATE.LOBBY || c_gv.iGameState == STATE.INGAME)
						{
							c_gv.IsReconnectRequired = true;
							POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
						}
					}            
					else
					{  
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL - 1][ "gid" ] = c_xml.gameInfoObj_st[ "gid"];
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL - 1][ "game_level"] = c_xml.gameInfoObj_st[ "game_level"];
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL - 1][ "map_data"  ] = c_xml.gameInfoObj_st[ "map_data"];
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL - 1][ "star_point_1"] = c_xml.gameInfoObj_st[ "star_point_1"];
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL - 1][ "star_point_2"] = c_xml.gameInfoObj_st[ "star_point_2"];
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL - 1][ "star_point_3"] = c_xml.gameInfoObj_st[ "star_point_3"];
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL - 1][ "star_reward_1"] = c_xml.gameInfoObj_st[ "star_reward_1"];
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL - 1][ "star_reward_2"] = c_xml.gameInfoObj_st[ "star_reward_2"];
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL - 1][ "star_reward_3"] = c_xml.gameInfoObj_st[ "star_reward_3"];
						c_xml.gameInfoObj[ GAME_DEFINE.SELECT_LEVEL - 1 ][ "moves" ] = c_xml.gameInfoObj_st[ "moves" ];
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1][ "mission" ] = c_xml.gameInfoObj_st[ "mission" ];
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1][ "mission_count" ] = c_xml.gameInfoObj_st[ "mission_count" ];
						c_xml.gameInfoObj[ GAME_DEFINE.SELECT_LEVEL - 1 ][ "collect_data" ] = c_xml.gameInfoObj_st[ "collect_data" ];
						c_xml.gameInfoObj[ GAME_DEFINE.SELECT_LEVEL - 1 ][ "bottom_board" ] = c_xml.gameInfoObj_st[ "bottom_board" ];
						c_xml.gameInfoObj[ GAME_DEFINE.SELECT_LEVEL - 1 ][ "drop_data" ] = c_xml.gameInfoObj_st[ "drop_data" ];

						StartGame();
					}
					break;
				}
			case (int)NETWORK_COMMAND.GAME_START :
				{


					isLocalPlayGameStart = false;
					// Same as the lives variant, except that a true result does nothing here.
					if(c_xml.getGameStartXML(ResultData))
					{
					}            
					else
					{  
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL - 1][ "gid" ] = c_xml.gameInfoObj_st[ "gid"];
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL - 1][ "game_level"] = c_xml.gameInfoObj_st[ "game_level"];
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL - 1][ "map_data"  ] = c_xml.gameInfoObj_st[ "map_data"];
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL - 1][ "star_point_1"] = c_xml.gameInfoObj_st[ "star_point_1"];
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL - 1][ "star_point_2"] = c_xml.gameInfoObj_st[ "star_point_2"];
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL - 1][ "star_point_3"] = c_xml.gameInfoObj_st[ "star_point_3"];
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL - 1][ "star_reward_1"] = c_xml.gameInfoObj_st[ "star_reward_1"];
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL - 1][ "star_reward_2"] = c_xml.gameInfoObj_st[ "star_reward_2"];
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL - 1][ "star_reward_3"] = c_xml.gameInfoObj_st[ "star_reward_3"];
						c_xml.gameInfoObj[ GAME_DEFINE.SELECT_LEVEL - 1 ][ "moves" ] = c_xml.gameInfoObj_st[ "moves" ];
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1][ "mission" ] = c_xml.gameInfoObj_st[ "mission" ];
						c_xml.gameInfoObj[GAME_DEFINE.SELECT_LEVEL-1][ "mission_count" ] = c_xml.gameInfoObj_st[ "mission_count" ];
						c_xml.gameInfoObj[ GAME_DEFINE.SELECT_LEVEL - 1 ][ "collect_data" ] = c_xml.gameInfoObj_st[ "collect_data" ];
						c_xml.gameInfoObj[ GAME_DEFINE.SELECT_LEVEL - 1 ][ "bottom_board" ] = c_xml.gameInfoObj_st[ "bottom_board" ];
						c_xml.gameInfoObj[ GAME_DEFINE.SELECT_LEVEL - 1 ][ "drop_data" ] = c_xml.gameInfoObj_st[ "drop_data" ];

						StartGame();
					}
					break;
				}

			case (int)NETWORK_COMMAND.SUPPLY_INFO:
				// Only resets the collect time; the reply body is not read.
				c_util.SetCollectTime();
				break;
			case (int)NETWORK_COMMAND.JOIN :
				// isJoinedOnline marks a join that reached the server, unlike the local join in
				// ProcessLocalData, which only sets isOfflineLogin.
				c_xml.loadJoin(ResultData);
				c_gv.isJoinedOnline = true;
				break;
			case (int)NETWORK_COMMAND.GAME_END_WITH_BOMB_USE :
			case (int)NETWORK_COMMAND.GAME_END :
				// GetClearXML result: [0] jewels, [1] reward coins, [3] coins, [4] and [5] bingo
				// ticket values with -1 for none, [6] equal to 1 when cleared on the first try;
				// [2] is not read here.
				int[] clearInfo = c_xml.GetClearXML(ResultData);

				c_gv.myInfo.jewel = clearInfo[0];
				c_gv.myInfo.coin = clearInfo[3];
				c_gv.GameRewardCoin = clearInfo[1];
				bool bOneTrySuccess = clearInfo[6] == 1 ? true : false;

				// Only one outcome follows: the free gift popup, else the one-try popup, else
				// onCompleteGameEndEvent. When a popup is queued the event is not raised here;
				// ProcessPendingCompleteGameEndEvent can raise it.
				bool isFreeGiftAvailable = AdRewardManager.instance.IsAdRewardAvailable(7, -1) != -1;
				if(isFreeGiftAvailable)
				{
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_SURPRISEFREEGIFT);
				}
				else if(bOneTrySuccess == true)
				{
					c_gv.IsOneTryCleared = true;
					c_gv.ClearedOneTryLevel = GAME_DEFINE.SELECT_LEVEL;
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_ONETRY_CLEAR);
				}				
				else if(onCompleteGameEndEvent!= null) 
					onCompleteGameEndEvent();

				// For example clearInfo[4] = 3 sets the ticket count to 3 and flags it as earned,
				// while -1 leaves both untouched.
				if(clearInfo[4] != -1)
				{
					MetaGameManager.instance.MetaBingoGameTicket = clearInfo[4];
					MetaGameManager.instance.IsMetaBingoTicketEarned = true;    
				}
				if(clearInfo[5] != -1)
				{
					MetaGameManager.instance.MetaBingoGameEarnedTicket = clearInfo[5];     
				}
				break;
			case (int)NETWORK_COMMAND.DAILY_SPIN :	
				// getExchangeDailySpin result: [0] jewels, [1] coins, [2] target id, [3] amount,
				// [4] name; int.Parse throws on a non-numeric jewel or coin field.
				if(ResultData != null && ResultData != string.Empty ) { 
					c_xml.useItem(ResultData);
					string[] data = c_xml.getExchangeDailySpin(ResultData);
					
					c_gv.myInfo.jewel = int.Parse(data[0]);
					c_gv.myInfo.coin = int.Parse(data[1]);
					
					c_gv.Daily_Spin_TargetID = data[2];
					c_gv.Daily_Spin_Target_Amount = data[3];
					c_gv.Daily_Spin_Target_Name = data[4];
					GameObject.Find ("LobbyUI").GetComponent<LobbyTopUI>().SetCoinText (int.Parse(data[1]));
					GameObject.Find ("LobbyUI").GetComponent<LobbyTopUI>().SetJewelText(c_gv.myInfo.jewel);
					
					if(onCompleteDailySpin != null) {
						onCompleteDailySpin(true);
					}
				} else {
					if(onCompleteDailySpin != null) {
						onCompleteDailySpin(false);
					}
				}
				break;

			case (int)(NETWORK_COMMAND.INGAME_DAILY_SPIN) :	
				// Same parse as the daily spin, but only the target id is kept, and the in-game
				// jewel UI and item bar are refreshed.
				if(ResultData != null && ResultData != string.Empty ) { 
					c_xml.useItem(ResultData);
					string[] data = c_xml.getExchangeDailySpin(ResultData);
					
					c_gv.myInfo.jewel = int.Parse(data[0]);
					c_gv.myInfo.coin = int.Parse(data[1]);
					
					c_gv.IngameDailySpinID = data[2];

					GameObject.Find ("JEWEL_UI").GetComponent<Jewel_UI>().setJewelUI(c_gv.myInfo.jewel);
					GameObject.Find("UI_Bottom").GetComponent<BottomUI>().RefillItem();
					
					if(onCompleteIngameSpin != null) {
						onCompleteIngameSpin(true);
					}
				} else {
					if(onCompleteIngameSpin != null) {
						onCompleteIngameSpin(false);
					}
				}
				break;

			case (int)NETWORK_COMMAND.EXCHANGE_BUY :
				// getExchangeXML returns [0] jewels and [1] coins, as in the other exchange cases.
				// The buy event fires in any state here, while the candy variant below raises it
				// only in the lobby.
				int[] buyInfo = c_xml.getExchangeXML(ResultData);		
				c_gv.myInfo.jewel = buyInfo[0];
				c_gv.myInfo.coin = buyInfo[1];			
				if(onCompleteBuyItemEvent!= null)
					onCompleteBuyItemEvent ();

				if(c_gv.iGameState == STATE.LOBBY)
				{
					GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetCoinText(buyInfo[1]);
					GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetJewelText(buyInfo[0]);
					LobbyTopUI.instance.HeartAnimation(false);

					if(c_gv.bEff_on) AudioController.Play(SoundCommon.GET_COIN);
				}
				if(c_gv.iGameState == STATE.INGAME)
				{
					GameObject.Find("JEWEL_UI").GetComponent<Jewel_UI>().setJewelUI(buyInfo[0]);
				}
				break;
			case (int)NETWORK_COMMAND.EXCHANGE_BUY_FOR_CANDY :
				int[] buyInfoForCandy = c_xml.getExchangeXML(ResultData);		
				c_gv.myInfo.jewel = buyInfoForCandy[0];
				c_gv.myInfo.coin = buyInfoForCandy[1];			

				if(c_gv.iGameState == STATE.LOBBY)
				{
					GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetCoinText(buyInfoForCandy[1]);
					GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetJewelText(buyInfoForCandy[0]);

					if(onCompleteBuyItemEvent!= null)
						onCompleteBuyItemEvent ();

					if(c_gv.bEff_on) AudioController.Play(SoundCommon.GET_COIN);
					LobbyTopUI.instance.CoinAnimation(false);
				}
				if(c_gv.iGameState == STATE.INGAME)
				{
					GameObject.Find("JEWEL_UI").GetComponent<Jewel_UI>().setJewelUI(buyInfoForCandy[0]);
				}
				break;
			case (int)NETWORK_COMMAND.EXCHANGE_BUY_KEY :
				// isBuyKey is set before parsing, and the key event fires in any state; the top
				// bar updates only in the lobby.
				c_gv.isBuyKey = true;
				int[] spInfo = c_xml.getExchangeXML(ResultData);		
				c_gv.myInfo.jewel = spInfo[0];
				c_gv.myInfo.coin = spInfo[1];
				if(c_gv.iGameState == STATE.LOBBY)
				{
					GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetCoinText(spInfo[1]);
					GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetJewelText(spInfo[0]);
				}	

				if(onCompleteKeyEvent != null) onCompleteKeyEvent();
				break;
			// CHECK_POPUP and REFRESH_JEWEL only raise the popup event; the reply body is not
			// read.
			case (int)NETWORK_COMMAND.CHECK_POPUP:
				if(onCompleteRequestPopupEvent!= null)
					onCompleteRequestPopupEvent();
				break;
			case (int)NETWORK_COMMAND.REFRESH_JEWEL:
				if(onCompleteRequestPopupEvent!= null)
					onCompleteRequestPopupEvent();
				break;
			case (int)NETWORK_COMMAND.BUY_JEWEL :			
				{
					// paid_jewel is the balance change; for example 120 before and 220 after gives
					// 100, which is reported with the current coins to the purchase event.
					int oJewel = c_gv.myInfo.jewel;
					int[] buyInfoForJewel = c_xml.getExchangeJewelXML(ResultData);
					c_gv.myInfo.jewel = buyInfoForJewel[0];
					int paid_jewel = c_gv.myInfo.jewel - oJewel;

					if(c_gv.iGameState == STATE.LOBBY)
					{
						GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetJewelText(buyInfoForJewel[0]);       

						// The first set buying flag, checked in this order, picks the popup to
						// close and is cleared; only the starter pack and regular branches report
						// the purchase event, and the meta bingo branch plays no jewel animation.
						if(c_gv.isBuyStarterPack)
						{
							c_gv.isBuyStarterPack = false;
							WSLobby.instance._HeartManager.AddHeart_10();
							WSLobby.instance._WS_StarterPackPopUp.Close();
							c_facebook.AppEvent_PurcahseJewel((int)c_gv.myInfo.coin, paid_jewel, "N/A", "Starter Pack" );
							LobbyTopUI.instance.JewelAnimation(false);
						}
						else if(c_gv.IsHolidaySaleEventProductBuying)
						{
							c_gv.IsHolidaySaleEventProductBuying = false;
							c_gv.IsHolidaySaleProductPurchased = true;
							WSLobby.instance._WS_HolidaySaleEventPopUp.Close();
							LobbyTopUI.instance.JewelAnimation(false);
						}
						else if(c_gv.IsThanksgivingProductBuying)
						{
							c_gv.IsThanksgivingProductBuying = false;
							c_gv.IsThanksgivingProductPurchased = true;
							WSLobby.instance._WS_ThanksgivingSalePopUp.Close();
							LobbyTopUI.instance.JewelAnimation(false);
						}
						else if(c_gv.IsBlackFridayProductBuying)
						{
							c_gv.IsBlackFridayProductBuying = false;
							c_gv.IsBlackFridayProductRefreshed = false;
							WSLobby.instance._WS_BlackFridaySalePopUp.Close();
							LobbyTopUI.instance.JewelAnimation(false);
						}
						else if(c_gv.IsCyberMondayProductBuying)
						{
							c_gv.IsCyberMondayProductBuying = false;
							c_gv.IsCyberMondayProductRefreshed = false;
							WSLobby.instance._WS_CyberMondaySalePopUp.Close();
							LobbyTopUI.instance.JewelAnimation(false);
						}
						else
						{
							if(POPUP_DEFINE.POPUP_STATE == (int)POPUP_DEFINE.POPUP_JEWLESHOP)
							{
								WSLobby.instance._WS_JewelShopPopUp.ClosePopUp();
								LobbyTopUI.instance.JewelAnimation(false);
							}
							else if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_META_BINGO_GAME)
							{
								WSLobby.instance._WS_MetaBingoGamePopUp.ClosePopUps();
							}
							else
							{
								WSLobby.instance._WS_CohortPopUp.Close();
								LobbyTopUI.instance.JewelAnimation(false);
							}

							c_facebook.AppEvent_PurcahseJewel((int)c_gv.myInfo.coin, paid_jewel, "N/A", "Regular Jewel Pack" );	
						}
					}
					else
					{
						GameObject.Find("JEWEL_UI").GetComponent<Jewel_UI>().setJewelUI(buyInfoForJewel[0]);
						if(POPUP_DEFINE.POPUP_STATE == (int)POPUP_DEFINE.POPUP_JEWLESHOP)
						{
							GameObject.Find("MainGame").GetComponent<Game>()._InGameJewelShop.ClosePopUp();
						}
						else
						{
							GameObject.Find("MainGame").GetComponent<Game>()._CohortPopUp.Close();
						}
						c_facebook.AppEvent_PurcahseJewel((int)c_gv.myInfo.coin, paid_jewel, "N/A", "Regular Jewel Pack");
					}

					if(c_gv.bEff_on) AudioController.Play(SoundCommon.GET_JEWEL);
					// buyInfoForJewel[1] goes to SendAppsFlyerEventPurchase in both the lobby and
					// the in-game path.
					AppsFlyerManager.instance.SendAppsFlyerEventPurchase(buyInfoForJewel[1]);
				}
				break;
			// Same flow as BUY_JEWEL, except that JewelAnimation runs once after the branch chain,
			// so the meta bingo branch gets it too.
			case (int)NETWORK_COMMAND.BUY_JEWEL_FOR_CANDY :			
			{
					int oJewel = c_gv.myInfo.jewel;
					int[] buyInfoForJewel = c_xml.getExchangeJewelXML(ResultData);
					c_gv.myInfo.jewel = buyInfoForJewel[0];
					int paid_jewel = c_gv.myInfo.jewel - oJewel;
					
					if(c_gv.iGameState == STATE.LOBBY)
					{
						GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetJewelText(buyInfoForJewel[0]);
						
						if(c_gv.isBuyStarterPack)
						{
							c_gv.isBuyStarterPack = false;
							WSLobby.instance._HeartManager.AddHeart_10();
							WSLobby.instance._WS_StarterPackPopUp.Close();
							c_facebook.AppEvent_PurcahseJewel((int)c_gv.myInfo.coin, paid_jewel, "N/A", "Starter Pack" );
						}
						else if(c_gv.IsHolidaySaleEventProductBuying)
						{
							c_gv.IsHolidaySaleEventProductBuying = false;
							c_gv.IsHolidaySaleProductPurchased = true;
							WSLobby.instance._WS_HolidaySaleEventPopUp.Close();
						}
						else if(c_gv.IsThanksgivingProductBuying)
						{
							c_gv.IsThanksgivingProductBuying = false;
							c_gv.IsThanksgivingProductPurchased = true;
							WSLobby.instance._WS_ThanksgivingSalePopUp.Close();
						}
						else if(c_gv.IsBlackFridayProductBuying)
						{
							c_gv.IsBlackFridayProductBuying = false;
							c_gv.IsBlackFridayProductRefreshed = false;
							WSLobby.instance._WS_BlackFridaySalePopUp.Close();
						}
						else if(c_gv.IsCyberMondayProductBuying)
						{
							c_gv.IsCyberMondayProductBuying = false;
							c_gv.IsCyberMondayProductRefreshed = false;
							WSLobby.instance._WS_CyberMondaySalePopUp.Close();
						}
						else
						{
							if(POPUP_DEFINE.POPUP_STATE == (int)POPUP_DEFINE.POPUP_JEWLESHOP)
							{
								WSLobby.instance._WS_JewelShopPopUp.ClosePopUp();
							}
							else if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_META_BINGO_GAME)
							{
								WSLobby.instance._WS_MetaBingoGamePopUp.ClosePopUps();
							}
							else
							{
								WSLobby.instance._WS_CohortPopUp.Close();
							}
							
							c_facebook.AppEvent_PurcahseJewel((int)c_gv.myInfo.coin, paid_jewel, "N/A", "Regular Jewel Pack" );
						}
						LobbyTopUI.instance.JewelAnimation(false);
					}
					else
					{
						GameObject.Find("JEWEL_UI").GetComponent<Jewel_UI>().setJewelUI(buyInfoForJewel[0]);
						if(POPUP_DEFINE.POPUP_STATE == (int)POPUP_DEFINE.POPUP_JEWLESHOP)
						{
							GameObject.Find("MainGame").GetComponent<Game>()._InGameJewelShop.ClosePopUp();
						}
						else
						{
							GameObject.Find("MainGame").GetComponent<Game>()._CohortPopUp.Close();
						}
						c_facebook.AppEvent_PurcahseJewel((int)c_gv.myInfo.coin, paid_jewel, "N/A", "Regular Jewel Pack");
					}
					
					if(c_gv.bEff_on) AudioController.Play(SoundCommon.GET_JEWEL);
					AppsFlyerManager.instance.SendAppsFlyerEventPurchase(buyInfoForJewel[1]);
				}
				break;
			case (int)NETWORK_COMMAND.OPENGATE :
				{
					// Applies the new balance and sets the lobby coin text without a state check,
					// then raises the same open-gate event the local fallback raises.
					int[] clear = c_xml.getExchangeXML(ResultData);		
					
					c_gv.myInfo.jewel = clear[0];
					c_gv.myInfo.coin = clear[1];
					GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetCoinText(clear[1]);
					if(onCompleteOpenGateEvent != null) onCompleteOpenGateEvent();
				}
				break;
			case (int)NETWORK_COMMAND.ARENAITEM_ON :	
				{
					c_xml.useItem(ResultData);		
					GameObject.Find("UI_Bottom").GetComponent<BottomUI>().RefillItem();
					break;
				}
			case (int)NETWORK_COMMAND.NEWUSER_MAIN :
				c_xml.LoadMyInfo_nf(ResultData);
				break;
			// Same steps as EXCHANGE_BUY without the coin sound.
			case 37 :
				int[] buyInfoNoSound = c_xml.getExchangeXML(ResultData);
				c_gv.myInfo.jewel = buyInfoNoSound[0];
				c_gv.myInfo.coin = buyInfoNoSound[1];
				if(onCompleteBuyItemEvent != null)
					onCompleteBuyItemEvent ();

				if(c_gv.iGameState == STATE.LOBBY)
				{
					GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetCoinText(buyInfoNoSound[1]);
					GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetJewelText(buyInfoNoSound[0]);
					LobbyTopUI.instance.HeartAnimation(false);
				}
				if(c_gv.iGameState == STATE.INGAME)
				{
					GameObject.Find("JEWEL_UI").GetComponent<Jewel_UI>().setJewelUI(buyInfoNoSound[0]);
				}
				break;
			// Same steps as EXCHANGE_BUY_FOR_CANDY without the coin sound.
			case 59 :
				int[] buyInfoForCandyNoSound = c_xml.getExchangeXML(ResultData);
				c_gv.myInfo.jewel = buyInfoForCandyNoSound[0];
				c_gv.myInfo.coin = buyInfoForCandyNoSound[1];

				if(c_gv.iGameState == STATE.LOBBY)
				{
					if(onCompleteBuyItemEvent != null)
						onCompleteBuyItemEvent ();

					GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetCoinText(buyInfoForCandyNoSound[1]);
					GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetJewelText(buyInfoForCandyNoSound[0]);
					LobbyTopUI.instance.CoinAnimation(false);
				}
				if(c_gv.iGameState == STATE.INGAME)
				{
					GameObject.Find("JEWEL_UI").GetComponent<Jewel_UI>().setJewelUI(buyInfoForCandyNoSound[0]);
				}
				break;
			// Types 39 and 15 apply item use, and 15 also refills the item bar; both are in the
			// lists that leave the loading overlay alone.
			case 39 :
				c_xml.useItem(ResultData);
				break;
			case 15 :
				c_xml.useItem(ResultData);
				GameObject.Find("UI_Bottom").GetComponent<BottomUI>().RefillItem();
				break;
			// Applies item use and the new balance, refreshes the in-game item bar and jewel UI,
			// closes the item popup, and plays the buy sound when effects are on.
			case 46 :
				c_xml.useItem(ResultData);
				int[] itemBuyInfo = c_xml.getExchangeXML(ResultData);
				c_gv.myInfo.jewel = itemBuyInfo[0];
				c_gv.myInfo.coin = itemBuyInfo[1];
				GameObject.Find("UI_Bottom").GetComponent<BottomUI>().RefillItem();
				GameObject.Find("JEWEL_UI").GetComponent<Jewel_UI>().setJewelUI(itemBuyInfo[0]);
				GameObject.Find("ItemPopUp").GetComponent<InGameItemPopUp>().CloseButton();
				if(c_gv.bEff_on) AudioController.Play(SoundCommon.INGAME_ITEM_BUY);
				break;
			// Both refresh the Tbox data; 22 queues the unlock popup, while 23 re-initialises the
			// open unlock popup.
			case 22 :
				c_xml.RefreshTbox(ResultData);
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_UNLOCK);
				break;
			case 23 :
				c_xml.RefreshTbox(ResultData);
				GameObject.Find("UnlockNextPopUp").GetComponent<WS_UnlockPopUp>().initTBox_re();
				break;
			// 48 and 53 apply the new balance and close the end popup through its normal or bomb
			// tween.
			case 48 :
				int[] continueInfo = c_xml.getExchangeXML(ResultData);
				c_gv.myInfo.jewel = continueInfo[0];
				c_gv.myInfo.coin = continueInfo[1];
				GameObject.Find("JEWEL_UI").GetComponent<Jewel_UI>().setJewelUI(continueInfo[0]);
				GameObject.Find("PopUp_End").GetComponent<GameEndPopup>().ClosePopupTween2();
				break;
			case 53 :
				int[] continueBombInfo = c_xml.getExchangeXML(ResultData);
				c_gv.myInfo.jewel = continueBombInfo[0];
				c_gv.myInfo.coin = continueBombInfo[1];
				GameObject.Find("JEWEL_UI").GetComponent<Jewel_UI>().setJewelUI(continueBombInfo[0]);
				GameObject.Find("PopUp_End").GetComponent<GameEndPopup>().ClosePopupTween2_bomb();
				break;
			case 51 :
				if(onCompleteAppRequestEvent != null) onCompleteAppRequestEvent();
				break;
			case 25 :
				if(onCompleteMessageEvent != null) onCompleteMessageEvent();
				if(onCompleteRequestPopupEvent != null) onCompleteRequestPopupEvent();
				break;
			case 69 :
				if(onCompleteRequestPopupEvent != null) onCompleteRequestPopupEvent();
				break;
			// 27 refreshes the message list, 24 and 26 load a message result; all three then raise
			// the message event.
			case 24 :
			case 26 :
			case 27 :
				if(postType == 27) c_xml.RefreshMessage(ResultData);
				else c_xml.LoadMessageResult(ResultData);
				if(onCompleteMessageEvent != null) onCompleteMessageEvent();
				break;
			case 49 :
				int[] moreLifeInfo = c_xml.getExchangeXML(ResultData);
				c_gv.myInfo.jewel = moreLifeInfo[0];
				c_gv.myInfo.coin = moreLifeInfo[1];
				if(c_gv.iGameState == STATE.LOBBY)
				{
					GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetCoinText(moreLifeInfo[1]);
					GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetJewelText(moreLifeInfo[0]);
					// isMoreForLevelball is one-shot: it queues the level info popup once and is
					// cleared.
					if(c_gv.isMoreForLevelball)
					{
						POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
						c_gv.isMoreForLevelball = false;
					}
					LobbyTopUI.instance.HeartAnimation(false);
				}
				if(onCompleteMoreLifeEvent != null) onCompleteMoreLifeEvent();
				break;
			case 50 :
				int[] moreMoveInfo = c_xml.getExchangeXML(ResultData);
				c_gv.myInfo.jewel = moreMoveInfo[0];
				c_gv.myInfo.coin = moreMoveInfo[1];
				if(onComplete5MoveEvent != null) onComplete5MoveEvent();
				break;
			case 52 :
				int[] coinBuyInfo = c_xml.getExchangeXML(ResultData);
				c_gv.myInfo.jewel = coinBuyInfo[0];
				c_gv.myInfo.coin = coinBuyInfo[1];
				if(c_gv.iGameState == STATE.LOBBY)
				{
					GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetCoinText(coinBuyInfo[1]);
					GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetJewelText(coinBuyInfo[0]);
					if(c_gv.bEff_on) AudioController.Play(SoundCommon.GET_COIN);
				}
				break;
			case 60 :
				// getExchangeXMLSorry result: [0] jewels, shown only when [1] is 1; myInfo.jewel
				// is not changed, and nothing happens outside the lobby.
				int[] sorryInfo = c_xml.getExchangeXMLSorry(ResultData);
				if(c_gv.iGameState == STATE.LOBBY)
				{
					if(sorryInfo[1] == 1)
						GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetJewelText(sorryInfo[0]);
					if(c_gv.bEff_on) AudioController.Play(SoundCommon.GET_COIN);
					if(onCompleteSorryReward != null) onCompleteSorryReward();
				}
				break;
			case (int)NETWORK_COMMAND.GET_REFRESH_CANDY :
				// getExchangeXML2 returns a single value shown as the jewel count in either state;
				// myInfo.jewel is not set here.
				int refreshJewel = c_xml.getExchangeXML2(ResultData);
				if(c_gv.iGameState == STATE.LOBBY)
				{
					GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetJewelText(refreshJewel);
				}
				if(c_gv.iGameState == STATE.INGAME)
				{
					GameObject.Find("JEWEL_UI").GetComponent<Jewel_UI>().setJewelUI(refreshJewel);
				}
				if(onCompleteCandyRefresh != null)
					onCompleteCandyRefresh ();    
				break;
			case (int)NETWORK_COMMAND.GET_REFRESH_JEWEL :
				c_xml.getRefreshJewel(ResultData);
				break;
			case (int)NETWORK_COMMAND.GET_REFRESH_JEWEL_FOR_CANDY :
				c_xml.getRefreshJewel(ResultData);
				break;
			case (int)NETWORK_COMMAND.WELCOMEBACK_REWARD_INFO :
				string[] welcomeBackRewInfo = c_xml.LoadWelcomeBackInfo( ResultData);
				// Index 0 equal to "1" marks success; [2] jewels and [3] coins each leave the old
				// value when empty.
				if(welcomeBackRewInfo[0] == "1")
				{				
					if(welcomeBackRewInfo[2] != string.Empty)
					{
						c_gv.myInfo.jewel = int.Parse(welcomeBackRewInfo[2]);
						if(c_gv.iGameState == STATE.LOBBY)
							GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetJewelText(c_gv.myInfo.jewel);
					}
					if(welcomeBackRewInfo[3] != string.Empty)
					{
						c_gv.myInfo.coin = int.Parse(welcomeBackRewInfo[3]);
						if(c_gv.iGameState == STATE.LOBBY)
							GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetCoinText((int)c_gv.myInfo.coin);
					}
					
					if(onCompleteWelcomeBackReward != null)
						onCompleteWelcomeBackReward();
				}
				
				break;
			case (int)NETWORK_COMMAND.ADREWARD :
				string[] adRewInfo = c_xml.LoadAdRewardResultInfo( ResultData);
				// Index 0 must be "1"; fields 4 to 7 are applied only when non-empty, so an empty
				// field keeps the old value.
				if(adRewInfo[0] == "1")
				{				
					//N/A|1|isWatched|isPayingUser|jewel|coin|daily_spin_id|daily_spin_amount(0 if not given)

					if(adRewInfo[2] != string.Empty && adRewInfo[2] == "1")
					{
						// Only the exact string "1" sets these flags, and nothing here clears
						// them.
						c_gv.IsAdWatched = true;
					}
					if(adRewInfo[3] != string.Empty && adRewInfo[3] == "1")
					{
						c_gv.IsPayingUser = true;
					}
					if(adRewInfo[4] != string.Empty )
					{
						c_gv.myInfo.jewel = int.Parse(adRewInfo[4]);
						
						if(c_gv.iGameState == STATE.LOBBY)
							GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetJewelText(c_gv.myInfo.jewel);
						else if(c_gv.iGameState == STATE.INGAME)
							GameObject.Find("JEWEL_UI").GetComponent<Jewel_UI>().setJewelUI(c_gv.myInfo.jewel);
					}
					if(adRewInfo[5] != string.Empty )
					{
						c_gv.myInfo.coin = int.Parse(adRewInfo[5]);
						if(c_gv.iGameState == STATE.LOBBY)
							GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetCoinText((int)c_gv.myInfo.coin);
					}
					// A spin id sets both the lobby and the in-game spin target.
					if(adRewInfo[6] != string.Empty )
					{
						c_gv.Daily_Spin_TargetID = adRewInfo[6];
						c_gv.IngameDailySpinID = adRewInfo[6];
					}
					if(adRewInfo[7] != string.Empty )
					{
						c_gv.Daily_Spin_Target_Amount = adRewInfo[7];
					}
					
					if(onCompleteAdReward != null)
						onCompleteAdReward();
				}
				
				break;

			case (int)NETWORK_COMMAND.THANKSGIVING_REWARD_INFO:
				string[] ThanksgivingInfo = c_xml.LoadThanksgivingRewardInfo(ResultData);
				if (ThanksgivingInfo[0] == "1")
				{
					if (ThanksgivingInfo[2] != string.Empty)
					{
						c_gv.myInfo.jewel = int.Parse(ThanksgivingInfo[2]);

						if (c_gv.iGameState == STATE.LOBBY)
							GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetJewelText(c_gv.myInfo.jewel);
						else if (c_gv.iGameState == STATE.INGAME)
							GameObject.Find("JEWEL_UI").GetComponent<Jewel_UI>().setJewelUI(c_gv.myInfo.jewel);
					}

					if (ThanksgivingInfo[3] != string.Empty)
					{
						c_gv.myInfo.coin = int.Parse(ThanksgivingInfo[3]);

						if (c_gv.iGameState == STATE.LOBBY)
							GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetCoinText((int)c_gv.myInfo.coin);
					}

					// [5] is a quoted, pipe-separated day list; for example "\"1|3|4\"" loses its
					// quotes, splits into 1, 3 and 4, and replaces the stored days. A non-numeric
					// entry makes int.Parse throw after the list was cleared.
					if (ThanksgivingInfo[5] != string.Empty)
					{
						string[] chuseok_day = ThanksgivingInfo[5].Replace("\"", string.Empty).Split('|');
						c_gv.ThanksgivingRewardedDays.Clear();
						for (int i = 0; i < chuseok_day.Length; i++)
						{
							c_gv.ThanksgivingRewardedDays.Add(int.Parse(chuseok_day[i]));
						}
					}

					if (onCompleteThanksgivingReward != null)
						onCompleteThanksgivingReward();
				}
				break;
			case (int)NETWORK_COMMAND.GET_EVENT_PRODUCT :
				string[] eventProudctInfo = c_xml.LoadEventProductInfo( ResultData);
				// Only the status field decides whether the event fires.
				if(eventProudctInfo[0] == "1")
				{
					if(onCompleteGetEventProduct != null)onCompleteGetEventProduct();
				}
				
				break;	
			case 76:
				// The event fires after c_xml loads the frame info, without any check on the
				// reply.
				c_xml.LoadUserProfileFrameInfo(ResultData);
				if(onCompleteSetProfileFrame != null)onCompleteSetProfileFrame();
				break;		
			case (int)NETWORK_COMMAND.METABINGOGAME_INFO:
				MetaGameManager.instance.LoadMetaBingoGame(ResultData);
				break;
			}
		}

		/// <summary>
		/// Lets other code raise the game end event that a queued end-of-game popup held back in
		/// ProcessRecvData.
		/// </summary>
		public static void ProcessPendingCompleteGameEndEvent()
		{
			if(onCompleteGameEndEvent!= null) 
				onCompleteGameEndEvent();
		}

		/// <summary>
		/// Both refresh helpers redraw the lobby top bar from c_gv.myInfo and do nothing outside
		/// the lobby.
		/// </summary>
		public static void RefreshJewelOnLobbyUI()
		{
			if(c_gv.iGameState == STATE.LOBBY)
				GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetJewelText(c_gv.myInfo.jewel);
		}
		public static void RefreshCoinOnLobbyUI()
		{
			if(c_gv.iGameState == STATE.LOBBY)
				GameObject.Find("LobbyUI").GetComponent<LobbyTopUI>().SetCoinText((int)c_gv.myInfo.coin);
		}
	}
}

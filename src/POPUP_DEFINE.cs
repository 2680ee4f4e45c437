/*
 * Keeps popup bookkeeping in static fields, so both values outlive any one popup object and any
 * scene load: callers append ids to the pending list, and each popup writes its own id into the
 * state while it is open and writes 0 back when it closes.
 */
using System.Collections.Generic;

/// <summary>
/// The popup stack. Code pushes ids on POPUP_MANAGER; the scene root (WSLobby, Game) opens the
/// last one when POPUP_STATE is 0, and each popup sets POPUP_STATE to its id while it is open.
/// </summary>
public static class POPUP_DEFINE
{
	/// <summary>
	/// Appended to with Add; the help popup queues POPUP_NOINTERNET here from its OK button when
	/// offline, and its close keeps the lobby's BlockAlpha on while this list is not empty.
	/// </summary>
	public static List<int> POPUP_MANAGER = new List<int>();
	/// <summary>
	/// 0 means no popup is open; the scene root opens the next queued id only at 0, so a popup that
	/// never resets this keeps every queued id from opening.
	/// </summary>
	public static int POPUP_STATE = 0;

	/// <summary>
	/// Ids run from 1 to 55 without gaps; none may be 0, because POPUP_STATE uses 0 for no popup
	/// open.
	/// </summary>
	public const int POPUP_JEWLESHOP = 1;
	public const int POPUP_HEARTSHOP = 2;
	public const int POPUP_MORELIFE = 3;
	public const int POPUP_COINSHOP = 4;
	public const int POPUP_MESSAGECENTER = 5;
	public const int POPUP_LEVELINFO = 6;
	public const int POPUP_INVITEFRIEND = 7;
	public const int POPUP_ASKFORLIVES = 8;
	public const int POPUP_ASKFORMOVES = 9;
	public const int POPUP_ASKFORFLAGS = 10;
	public const int POPUP_HELPFRIENDS = 11;
	public const int POPUP_STAGECONTINUE = 12;
	public const int POPUP_UNLOCK = 13;
	public const int POPUP_NEWSTAGEUNLOCK = 14;
	public const int POPUP_OPENNEWSTAGE = 15;
	public const int POPUP_BOOSTITEMUNLOCK = 16;
	public const int POPUP_DAILYSPIN = 17;
	public const int POPUP_REVIEW = 18;
	public const int POPUP_NOINTERNET = 19;
	public const int POPUP_SORRY = 20;
	public const int POPUP_XMOTION = 21;
	public const int POPUP_STARTERPACK = 22;
	public const int POPUP_SALEEVENT = 23;
	public const int POPUP_COHORT = 24;
	public const int POPUP_HELPSHIFT = 25;
	public const int POPUP_VUNGLEHEART = 26;
	public const int POPUP_NOTICE = 27;
	public const int POPUP_WELCOMEBACK = 28;
	public const int POPUP_BONUSCOIN = 29;
	public const int POPUP_PRETTYPLEASE = 30;
	public const int POPUP_HOLIDAY_SALE_EVENT = 31;
	public const int POPUP_THANKSGIVING_EVENT = 32;
	public const int POPUP_THANKSGIVING_REWARD = 33;
	public const int POPUP_THANKSGIVING_SALE = 34;
	public const int POPUP_BLACKFRIDAY_SALE = 35;
	public const int POPUP_CYBERMONDAY_SALE = 36;
	public const int POPUP_META_BINGO_GAME = 37;
	public const int POPUP_META_BINGO_GAME_INFO = 38;
	public const int POPUP_INGAMEITEM = 39;
	public const int POPUP_INGAMEQUIT = 40;
	public const int POPUP_GAMECONTINUE = 41;
	public const int POPUP_GAMEFAIL = 42;
	public const int POPUP_GAMESUCCESS = 43;
	public const int POPUP_INGAMESPIN = 44;
	public const int POPUP_SURPRISEFREEGIFT = 45;
	public const int POPUP_ONETRY_CLEAR = 46;
	public const int POPUP_ONETRY_START = 47;
	public const int POPUP_BADGEBOOK = 48;
	public const int POPUP_GAMEOUT = 49;
	public const int POPUP_WAITDONTLEAVE = 50;
	public const int POPUP_VERSIONUPDATE = 51;
	public const int POPUP_OPTION = 52;
	public const int POPUP_CANDYCOLLECTING = 53;
	public const int POPUP_CANDYINGAMETUTORIAL = 54;
	public const int POPUP_INGAMESTART = 55;
}

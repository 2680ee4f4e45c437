/// <summary>
/// Audio ids for AudioController; each id is its own name.
/// </summary>
public static class SoundCommon
{
	/// <summary>
	/// Each value equals its constant's name, and that string is what AudioController.Play
	/// receives; renaming a constant leaves the sound unchanged, while changing its value changes
	/// which sound is asked for.
	/// </summary>
	public const string ADD_MOVE = "ADD_MOVE";
	public const string BOSSBGM = "BOSSBGM";
	public const string BUYMOVE = "BUYMOVE";
	public const string DAILY_PRESENT = "DAILY_PRESENT";
	public const string DART_ONHIT = "DART_ONHIT";
	public const string FIRE_WORKS = "FIRE_WORKS";
	public const string GET_COIN = "GET_COIN";
	public const string GET_JEWEL = "GET_JEWEL";
	public const string HAMMER_ONHIT = "HAMMER_ONHIT";
	public const string INGAME_ITEM_BUY = "INGAME_ITEM_BUY";
	public const string INTROBGM = "INTROBGM";
	public const string LEVELBALL_CROWN_EFFECT = "LEVELBALL_CROWN_EFFECT";
	public const string LEVELCOMPLETEBGM = "LEVELCOMPLETEBGM";
	public const string LEVELCOMPLETEGETSTAR1 = "LEVELCOMPLETEGETSTAR1";
	public const string LEVELCOMPLETEGETSTAR2 = "LEVELCOMPLETEGETSTAR2";
	public const string LEVELCOMPLETEGETSTAR3 = "LEVELCOMPLETEGETSTAR3";
	public const string LEVELFAILEDBGM = "LEVELFAILEDBGM";
	public const string LOBBYBGM = "LOBBYBGM";
	public const string META_BINGO_BGM = "META_BINGO_BGM";
	public const string META_BINGO_INGAME_TICKET_EARNED = "META_BINGO_INGAME_TICKET_EARNED";
	public const string META_BINGO_LOBBY_BINGOBALLON_POP = "META_BINGO_LOBBY_BINGOBALLON_POP";
	public const string META_BINGO_LOBBY_BINGOBALL_DROPPING = "META_BINGO_LOBBY_BINGOBALL_DROPPING";
	public const string META_BINGO_LOBBY_BINGOBALL_INTOSLOT = "META_BINGO_LOBBY_BINGOBALL_INTOSLOT";
	public const string META_BINGO_LOBBY_BINGOMACHINE_ROLLING = "META_BINGO_LOBBY_BINGOMACHINE_ROLLING";
	public const string META_BINGO_LOBBY_NOTICE = "META_BINGO_LOBBY_NOTICE";
	public const string META_BINGO_LOBBY_SUCCESS_POPUP = "META_BINGO_LOBBY_SUCCESS_POPUP";
	/// <summary>
	/// Played when a button press is handled: the help popup's OK plays it before closing, and a
	/// message row plays it only once its type maps to a URL and no request is running.
	/// </summary>
	public const string ONBUTTONCLICK = "ONBUTTONCLICK";
	public const string ONLAND = "ONLAND";
	public const string ONLEVELBALLCLICK = "ONLEVELBALLCLICK";
	public const string ONLEVELFAILED = "ONLEVELFAILED";
	/// <summary>
	/// The help popup plays this when it opens and ONPOPUPFADEOUT when it starts to close, in both
	/// cases only when c_gv.bEff_on is set.
	/// </summary>
	public const string ONPOPUPFADEIN = "ONPOPUPFADEIN";
	public const string ONPOPUPFADEOUT = "ONPOPUPFADEOUT";
	public const string ONSPECIALAPEAR = "ONSPECIALAPEAR";
	public const string ONSPECIALLAND = "ONSPECIALLAND";
	public const string ONSPECIALROLL = "ONSPECIALROLL";
	public const string ONSTARTSLIDE = "ONSTARTSLIDE";
	public const string ONSTARTSLIDEOFF = "ONSTARTSLIDEOFF";
	public const string PROFILE_FRAME_CHANGED = "PROFILE_FRAME_CHANGED";
	public const string SCOREBGM = "SCOREBGM";
	public const string SHOVEL_ONPICK = "SHOVEL_ONPICK";
	public const string SHOVEL_ONPUT = "SHOVEL_ONPUT";
}

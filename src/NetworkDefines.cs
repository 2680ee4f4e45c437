// Request codes (the type argument of c_network.setPost) and the state and text codes the scripts compare.
public enum NETWORK_COMMAND {
    USER_MAIN = 0, GAME_END = 1, JOIN = 2, SUPPLY_INFO = 3, DAILY_SPIN = 6, EXCHANGE_BUY = 7,
    EXCHANGE_BUY_KEY = 9, CHECK_POPUP = 10, REFRESH_JEWEL = 11, BUY_JEWEL = 12, OPENGATE = 13,
    ARENAITEM_ON = 14, GET_REFRESH_CANDY = 16, EXCHANGE_BUY_FOR_CANDY = 29, NEWUSER_MAIN = 31,
    GAME_END_WITH_BOMB_USE = 33, BUY_JEWEL_FOR_CANDY = 38, GAME_START_FOR_LIVES = 44, GAME_START = 45,
    GETMAP = 54, LOCAL_PACKET = 55, LOCAL_PACKET_FOR_LIVES = 56, GET_REFRESH_JEWEL = 65,
    GET_REFRESH_JEWEL_FOR_CANDY = 66, INGAME_DAILY_SPIN = 68, WELCOMEBACK_REWARD_INFO = 72, ADREWARD = 73,
    THANKSGIVING_REWARD_INFO = 74, GET_EVENT_PRODUCT = 75, METABINGOGAME_INFO = 77
}

public static class POST_TYPE {
    public const int BUY_JEWEL = 12;
    public const int BUY_JEWEL_NF = 38;
    public const int REWARD_ITEM = 39;
}

public static class FLAG_NETWORK {
    public const int BUY_JEWEL = 12;
    public const int BUY_JEWEL_NF = 38;
}

public static class NetGlobals {
    // Coin purchases: 29 is EXCHANGE_BUY_FOR_CANDY, 59 its copy without sound.
    public enum NetType { t_buyJewel = 12, t_exchange = 29, t_buyJewel_nf = 38, t_exchange_nf = 59 }
}

// c_gv.iGameState values, as given to c_scenemanager.MoveToScene.
public static class STATE {
    public const int LOBBY = 2;
    public const int INGAME = 3;
}

public enum ENUM_GAME_STATE { GAMELOBBY = 2, INGAME = 3 }

public static class SCENE_TYPE {
    public const int FROM_MAIN = 2;
}

// c_user's record kind: PLAY for the player's own Facebook record, INIT for friends, REVIEW for guests.
public enum ESTORYFLAG { PLAY = 0, INIT = 1, REVIEW = 2 }

// Indices of s_XMLData.gameTextObj; the quit popup shares its texts with WS_GameOutPopUp.
public enum TEXT { COMPLETE_CONTINUE = 32, COMPLETE_QUIT = 33, POPUP_CAUTIONTITLE = 279, POPUP_CAUTIONQUITINFO = 280 }

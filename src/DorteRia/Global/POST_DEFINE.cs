namespace DorteRia.Global {
    // Request code of the in-game item purchase (handled as case 46 in c_network).
    public enum POST_DEFINE { EXCHANGE = 46 }
}

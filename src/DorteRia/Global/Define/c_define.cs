namespace DorteRia.Global.Define {
    public static class c_define {
        public static bool N_DEBUG_MODE = false;
        // Pixel shifts of the top and bottom bars on a notched screen (c_gv.isIPhoneX).
        public const float IPHONEX_TOP_OFFSET = -60f;
        public const float IPHONEX_BOTTOM_OFFSET = 60f;
    }
}

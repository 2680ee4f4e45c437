using System;

// Reply of the location lookup (PopupDorteriaGDPR).
[Serializable]
public class LocationData {
    public string countryCode;
}

// Reply of the consent server (PopupDorteriaGDPR).
[Serializable]
public class GDPRStatus {
    public int status;
    public string text_1;
    public string text_2;
}

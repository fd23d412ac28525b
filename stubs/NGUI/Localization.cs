// Stand-in for NGUI's Localization (UI toolkit; written from the game's calls, not NGUI's code).
public static class Localization
{
    // The language the game chose; texts do not change with it (see Get).
    public static string language { set { } }

    // The game's data here holds no localization table, so a key reads as itself (as a missing key does).
    public static string Get(string key) => key;
}

public static class GlobalSettings
{
    // Every this many races the player levels up.
    public static int racesForLevelsUpgrade = 5;
}

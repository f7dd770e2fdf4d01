/// <summary>
/// Shared constants: PlayerPrefs key names and the stored text for true and false, a scene-change
/// wait time, and a controller update interval.
/// </summary>
public static class GlobalStrings
{
    #region Player Prefs
    public const string PlayerPrefsTrue = "True";
    public const string PlayerPrefsFalse = "False";
    public const string PlayerPrefsMusic = "Music";
    public const string PlayerPrefsSound = "Sound";
    public const string PlayerPrefsNotification = "Notification";
    public const string PlayerPrefsVibration = "Vibration";

    public const float ChangeSceneWaitTime = 3f;
    #endregion

    #region Battle Datas
    /// <summary>
    /// At 0.03 per update, one unit of time holds about 33 updates.
    /// </summary>
    public const float timePerUpdateController = 0.03f;
    #endregion
}

/// <summary>
/// Angle limits as integers; the head range is symmetric, from -40 to 40, while the weapon range
/// spans 100 units, from 30 to 130.
/// </summary>
public static class WeaponAndHeadAngles
{
    public const int MinHeadAngle = -40;
    public const int MaxHeadAngle = 40;

    public const int MinWeaponAngle = 30;
    public const int MaxWeaponAngle = 130;

    public const int DefaultAnglePistol = -80;
    public const int DefaultAngleShotgun = -40;
    public const int DefaultAngleSmg = -40;
    public const int DefaultAngleLmg = -40;
    public const int DefaultAngleSniper = -40;
}

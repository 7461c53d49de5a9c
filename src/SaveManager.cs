using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Keeps the player's progress and settings in ObscuredPrefs. Settings never saved read as on.
/// </summary>
public static class SaveManager {

    /// <summary>
    /// Set before SetLevelScore, which saves it under the level's name.
    /// </summary>
    public static float LevelHighestScore;

    #region Coins

    public static int GetCoins() {
        return ObscuredPrefs.GetInt("Coins", 0);
    }

    // A negative amount spends coins.
    public static void AddCoins(int amount) {
        ObscuredPrefs.SetInt("Coins", GetCoins() + amount);
    }

    public static bool GetRemoveAds() {
        // Only the ad-removal purchase would set this flag, so it reads as not bought.
        return ObscuredPrefs.GetInt("RemoveAds", 0) == 1;
    }

    #endregion

    #region Unlocks, Customization and Counts

    // Stored under key + "Unlocked"; VehicleFeature checks that key to spot a car's first use.
    public static void SaveUnlockValue(string key, int value) {
        ObscuredPrefs.SetInt(key + "Unlocked", value);
    }

    public static int GetUnlockValue(string key) {
        return ObscuredPrefs.GetInt(key + "Unlocked", 0);
    }

    public static void SaveCustomizationItem(string vehicleName, int slot, int index) {
        ObscuredPrefs.SetInt(vehicleName + "CustomizationItem-" + slot, index);
    }

    public static int GetCustomizationItem(string vehicleName, int slot) {
        return ObscuredPrefs.GetInt(vehicleName + "CustomizationItem-" + slot, 0);
    }

    // Counts the items bought for one slot of a vehicle.
    public static void SaveUnlockedItemCountForVehicle(string key, int slot) {
        IncreaseCount(key + "-" + slot);
    }

    public static void IncreaseOwnedVehicleCount() {
        IncreaseCount("OwnedVehicleCount");
    }

    public static void IncreasePlayedLevelCount() {
        IncreaseCount("PlayedLevelCount");
    }

    static void IncreaseCount(string key) {
        ObscuredPrefs.SetInt(key, ObscuredPrefs.GetInt(key, 0) + 1);
    }

    #endregion

    #region Last Played and Scores

    public static void SaveLastPlayedVehicle(int index) {
        ObscuredPrefs.SetInt("LastPlayedVehicle", index);
    }

    public static int GetLastPlayedCar() {
        return ObscuredPrefs.GetInt("LastPlayedVehicle", 0);
    }

    public static void SaveLastPlayedLevel(int index) {
        ObscuredPrefs.SetInt("LastPlayedLevel", index);
    }

    public static int GetLastPlayedLevel() {
        return ObscuredPrefs.GetInt("LastPlayedLevel", 0);
    }

    public static void SetLevelScore(string levelName) {
        ObscuredPrefs.SetFloat(levelName + "HighestScore", LevelHighestScore);
    }

    public static float GetLevelScore(string levelName) {
        return ObscuredPrefs.GetFloat(levelName + "HighestScore", 0f);
    }

    #endregion

    #region Daily Bonus

    // The last claim as DateTime.ToBinary; never claimed reads as 0, long ago.
    public static void SetDateTime(long binaryDate) {
        ObscuredPrefs.SetLong("BonusDateTime", binaryDate);
    }

    public static long GetDateTime() {
        return ObscuredPrefs.GetLong("BonusDateTime", 0);
    }

    public static void SetBonusIndex(int index) {
        ObscuredPrefs.SetInt("BonusIndex", index);
    }

    public static int GetBonusIndex() {
        return ObscuredPrefs.GetInt("BonusIndex", 0);
    }

    #endregion

    #region Settings

    // Music and effects: 0 off, 1 on; 2, never saved, also counts as on.
    public static void SaveAudioMusicSetting(int value) {
        ObscuredPrefs.SetInt("MusicSetting", value);
    }

    public static int GetMusicSetting() {
        return ObscuredPrefs.GetInt("MusicSetting", 2);
    }

    public static void SaveAudioEffectSetting(int value) {
        ObscuredPrefs.SetInt("AudioEffectSetting", value);
    }

    public static int GetAudioEffectSetting() {
        return ObscuredPrefs.GetInt("AudioEffectSetting", 2);
    }

    // Skid marks and hand brake are saved as 1/0.
    public static void SaveSkidmarkSetting(int value) {
        ObscuredPrefs.SetInt("SkidmarkSetting", value);
    }

    public static bool GetSkidmarkSetting() {
        return ObscuredPrefs.GetInt("SkidmarkSetting", 1) == 1;
    }

    public static void SaveHandBrakeSetting(int value) {
        ObscuredPrefs.SetInt("HandBrakeSetting", value);
    }

    public static bool GetHandBrakeSetting() {
        return ObscuredPrefs.GetInt("HandBrakeSetting", 1) == 1;
    }

    // 0 arrows, 1 steering wheel, 2 tilt.
    public static void SaveVehicleControlSetting() {
        ObscuredPrefs.SetInt("VehicleControlSetting", GameManager.vehicleControlOption);
    }

    public static void LoadVehicleControlSetting() {
        GameManager.vehicleControlOption = GetVehicleControlSetting();
    }

    public static int GetVehicleControlSetting() {
        return ObscuredPrefs.GetInt("VehicleControlSetting", 0);
    }

    public static void SaveQualitySetting(int index) {
        ObscuredPrefs.SetInt("QualitySetting", index);
    }

    public static int GetQualitySetting() {
        return ObscuredPrefs.GetInt("QualitySetting", 0);
    }

    #endregion
}

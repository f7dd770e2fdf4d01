/*
 * user combine info data model
 */

using System;
using System.Collections.Generic;

namespace TelneMex.BattleMedal
{
    /*
     * U S E R I N F O
     */
    public class LocalUserDb
    {
        /// <summary>
        /// Holds a single LocalAuthenticationData, which is created together with the object.
        /// </summary>
        public LocalAuthenticationData localAuthenticationData = new LocalAuthenticationData();
    }

    /// <summary>
    /// Keeps one device info object of each kind, all created up front.
    /// </summary>
    public class LocalAuthenticationData
    {
        public UserAndroidDeviceInfo userAndroidDeviceInfo = new UserAndroidDeviceInfo();
        public UserIosDeviceInfo userIosDeviceInfo = new UserIosDeviceInfo();
        public UserCustomIdInfo userCustomIdInfo = new UserCustomIdInfo();

        /// <summary>
        /// These enums are nullable, so null can mean that nothing is chosen. The matching fields
        /// on UserAccountInfo are not nullable and default to the enum's zero value.
        /// </summary>
        public UserAuthProvider? authProvider { get; set; }
        public UserDeviceLinkProvider? deviceLinkProvider { get; set; }
    }


    /// <summary>
    /// Groups account, profile, inventory and preferences. Each part is created in its initializer,
    /// so none of them is null on a new instance.
    /// </summary>
    public class UserCombinedInfo
    {
        public UserAccountInfo AccountInfo = new UserAccountInfo();
        public UserProfile Profile = new UserProfile();
        public UserInventory Inventory = new UserInventory();
        public UserPreferences Preferences = new UserPreferences();
    }

    public class UserAccountInfo
    {
        /// <summary>
        /// DateTime properties hold DateTime.MinValue until they are set.
        /// </summary>
        public DateTime CreatedTime { get; set; }
        public DateTime LastLoginTime { get; set; }

        public UserAuthProvider AuthProvider;
        public UserDeviceLinkProvider DeviceLinkProvider;

        public UserEmailInfo EmailInfo = new UserEmailInfo();
        public UserFacebookInfo FacebookInfo = new UserFacebookInfo();

        /// <summary>
        /// The same three device info types also appear in LocalAuthenticationData. Here the custom
        /// id one is named CustomDeviceInfo.
        /// </summary>
        public UserAndroidDeviceInfo AndroidDeviceInfo = new UserAndroidDeviceInfo();
        public UserIosDeviceInfo IosDeviceInfo = new UserIosDeviceInfo();
        public UserCustomIdInfo CustomDeviceInfo = new UserCustomIdInfo();
    }

    public class UserEmailInfo
    {
        public string email { get; set; }
        public string password { get; set; }
        public UserGender gender { get; set; }
    }

    public class UserFacebookInfo
    {
        public string FacebookId { get; set; }
        public string FacebookName { get; set; }
    }

    /// <summary>
    /// Both this class and UserIosDeviceInfo carry their own PushToken beside the device id.
    /// </summary>
    public class UserAndroidDeviceInfo
    {
        public string AndroidDeviceId { get; set; }
        public string PushToken { get; set; }
    }

    public class UserIosDeviceInfo
    {
        public string IosDeviceId { get; set; }
        public string PushToken { get; set; }
    }

    public class UserCustomIdInfo
    {
        public string CustomId { get; set; }
    }

    /// <summary>
    /// BannedUntil is a plain DateTime, so it stays DateTime.MinValue unless set, whatever IsBanned
    /// holds.
    /// </summary>
    public class UserProfile
    {
        public bool IsBanned { get; set; }
        public DateTime BannedUntil { get; set; }
        public string Nickname { get; set; }
        public string Language { get; set; }
        public int Level { get; set; }
        public int Exp { get; set; }
        public string CurrentTitle { get; set; }

        /// <summary>
        /// Every list on the profile starts empty rather than null.
        /// </summary>
        public List<string> Titles = new List<string>();

        public List<StatisticsModel> Statistics = new List<StatisticsModel> ();

        public List<UnlockedAchievement> UnlockedAchievements = new List<UnlockedAchievement>();

        public List<CharacterResult> CharacterList = new List<CharacterResult>();

        public List<string> AllTags = new List<string>();

        public List<string> AllRegistrations = new List<string>();
    }

    /// <summary>
    /// Name and value pair. The profile keeps these in a list, so finding one by name needs a scan,
    /// and duplicate names are possible.
    /// </summary>
    public class StatisticsModel
    {
        public string StatisticName { get; set; }
        public int StatisticValue { get; set; }
    }

    public class UnlockedAchievement
    {
        public string AchievementId { get; set; }
        public DateTime UnlockedTime { get; set; }
        public bool IsShowed { get; set; }
    }

    /// <summary>
    /// Eight costume id strings, one per slot, including a second left arm and a backpack.
    /// </summary>
    public class CharacterCostume_Id
    {
        public string Head_CostumeId { get; set; }
        public string Body_CostumeId { get; set; }
        public string ArmR_CostumeId { get; set; }
        public string ArmL_CostumeId { get; set; }
        public string Second_ArmL_CostumeId { get; set; }
        public string LegR_CostumeId { get; set; }
        public string LegL_CostumeId { get; set; }
        public string Backpack_CostumeId { get; set; }
    }

    /// <summary>
    /// CharacterId has type Character, the same type as PlayerData.character. CharacterLevel is an
    /// int while CharacterExp is a float.
    /// </summary>
    public class CharacterResult
    {
        public Character CharacterId { get; set; }
        public string PrimaryWeaponId { get; set; }
        public string SecondaryWeaponId { get; set; }

        public int CharacterLevel { get; set; }
        public float CharacterExp { get; set; }
        /// <summary>
        /// Has two costume members: CostumeData, and Costume, which holds per-slot ids.
        /// </summary>
        public CostumeData CostumeData = new CostumeData();
        public CharacterStatistics CharacterStatistics = new CharacterStatistics();
        public List<ItemInstance> Inventory = new List<ItemInstance>();
        public CharacterCostume_Id Costume = new CharacterCostume_Id();
    }

    /// <summary>
    /// Counters are ints, while LongestLife is a DateTime.
    /// </summary>
    public class CharacterStatistics
    {
        //In Battle
        public int Kill { get; set; }
        public int Assists { get; set; }
        public int Death { get; set; }
        public int Headshots { get; set; }

        //In a Life
        public int TotalDamage { get; set; }
        public int TotalDefence { get; set; }
        public DateTime LongestLife { get; set; }
    }

    public class UserPreferences
    {
        public bool PushEnabled { get; set; }
        public bool VibrationEnabled { get; set; }
    }

    /// <summary>
    /// Currencies maps a string key to an int amount. Items and weapons sit in separate lists, and
    /// everything starts empty.
    /// </summary>
    public class UserInventory
    {
        public Dictionary<string, int> Currencies = new Dictionary<string, int>();
        public List<ItemInstance> Items = new List<ItemInstance>();
        public List<WeaponInstance> Weapons = new List<WeaponInstance>();
    }

    /// <summary>
    /// RemainingUses goes with isConsumableItem, and Expiration goes with IsPermanent.
    /// </summary>
    public class ItemInstance : Item
    {
        public string Annotation { get; set; }
        public bool isConsumableItem { get; set; }
        public int RemainingUses { get; set; }
        public DateTime PurchaseDate { get; set; }
        public bool IsPermanent { get; set; }
        public DateTime Expiration { get; set; }
        /// <summary>
        /// CustomData holds free-form string pairs and starts empty.
        /// </summary>
        public Dictionary<string, string> CustomData = new Dictionary<string, string>();
    }

    public class WeaponInstance : Item
    {
        public DateTime PurchaseDate { get; set; }
        /// <summary>
        /// The permanence flag is spelled isPermanent here but IsPermanent on ItemInstance, so code
        /// that reads both must use each name.
        /// </summary>
        public bool isPermanent { get; set; }
        public DateTime Expiration { get; set; }
        public Dictionary<string, string> CustomData = new Dictionary<string, string>();
    }
}

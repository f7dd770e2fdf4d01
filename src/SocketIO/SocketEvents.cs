/*
 * Event names exchanged with the game server over the socket. Emit_ constants name events the
 * client sends, and On_ constants name events it listens for. Several pairs share one string, such
 * as damage_bullet or respawn, so one name serves both directions. The strings must match exactly,
 * so their mixed casing, as in signin_with_androidId or killFeed_message, has to stay as written.
 */
namespace TelneMex.BattleMedal.SocketIO {

    public static class SocketEvents {
        /// <summary>
        /// These two have no Emit_ or On_ prefix because they mark the connection opening and
        /// closing, not a game message.
        /// </summary>
        public const string Connect = "connect";
        public const string Disconnect = "disconnect";

        /// <summary>
        /// One sign-in event per UserAuthProvider and UserDeviceLinkProvider kind except None, plus
        /// an email sign-up; Guest has no event of its own here.
        /// </summary>
        public const string Emit_SigninWithFacebook = "signin_with_facebook";
        public const string Emit_SigninWithEmail = "signin_with_email";
        public const string Emit_SignupWithEmail = "signup_with_email";
        public const string Emit_SigninWithAndroidId = "signin_with_androidId";
        public const string Emit_SigninWithIosId = "signin_with_iosId";
        public const string Emit_SigninWithCustomId = "signin_with_customId";
        /// <summary>
        /// Each device id kind has a link event and an unlink event, matching the non-None members
        /// of UserDeviceLinkProvider.
        /// </summary>
        public const string Emit_LinkAndroidId = "link_androidId";
        public const string Emit_UnlinkAndroidId = "unlink_androidId";
        public const string Emit_LinkIosId = "link_iosId";
        public const string Emit_UnlinkIosId = "unlink_iosId";
        public const string Emit_LinkCustomId = "link_customId";
        public const string Emit_UnlinkCustomId = "unlink_customId";
        public const string Emit_CreateNickname = "create_nickname";
        /// <summary>
        /// The string sent is game_status, without the Get that appears in the constant name.
        /// </summary>
        public const string Emit_GetGameStatus = "game_status";
        /// <summary>
        /// Shares its string with On_BattleChat, so chat is sent and received under one event name.
        /// </summary>
        public const string Emit_BattleChat = "battle_chat";
        public const string Emit_BattleJoin = "battle_join";
        public const string Emit_BattleLeave = "battle_leave";
        public const string Emit_PlayerController = "player_controller";
        public const string Emit_PlayerJump = "player_jump";
        public const string Emit_PlayerShoot = "player_shoot";
        public const string Emit_PlayerGrenade = "player_grenade";
        public const string Emit_PlayerWeaponReload = "player_weapon_reload";
        public const string Emit_PlayerWeaponChange = "player_weapon_change";
        public const string Emit_PlayerRespawn = "player_respawn";
        /// <summary>
        /// The combat events from here on have On_ twins with the same strings, so an emitted
        /// damage_bullet and a received one use the same name.
        /// </summary>
        public const string Emit_DamageBullet = "damage_bullet";
        public const string Emit_DeadBullet = "dead_bullet";
        public const string Emit_DamageGrenade = "damage_grenade";
        public const string Emit_DeadGrenade = "dead_grenade";
        public const string Emit_DeadMetro = "dead_metro";
        public const string Emit_DeadSewer = "dead_sewer";
        public const string Emit_Respawn = "respawn";
        public const string Emit_DropAbility = "drop_ability";
        public const string Emit_TakeAbility = "take_ability";
        public const string Emit_DropLoot = "drop_loot";
        public const string Emit_TakeLoot = "take_loot";

        /// <summary>
        /// Events pushed by the server; the opponent_ names parallel the player_ names the client
        /// emits above.
        /// </summary>
        public const string On_OpponentJoined = "opponent_joined";
        public const string On_OpponentLeaved = "opponent_leaved";
        public const string On_OpponentController = "opponent_controller";
        public const string On_OpponentJump = "opponent_jump";
        public const string On_OpponentShoot = "opponent_shoot";
        public const string On_OpponentGrenade = "opponent_grenade";
        public const string On_OpponentWeaponReload = "opponent_weapon_reload";
        public const string On_OpponentWeaponChanged = "opponent_weapon_changed";
        public const string On_BattleChat = "battle_chat";
        public const string On_BonusMessage = "bonus_message";
        /// <summary>
        /// The capital F in killFeed is part of the event name and must be kept.
        /// </summary>
        public const string On_KillFeedMessage = "killFeed_message";
        public const string On_GameMessage = "game_message";
        public const string On_AttentionMessage = "attention_message";
        public const string On_ServerMessage = "server_message";
        public const string On_DamageBullet = "damage_bullet";
        public const string On_DeadBullet = "dead_bullet";
        public const string On_DamageGrenade = "damage_grenade";
        public const string On_DeadGrenade = "dead_grenade";
        public const string On_DeadMetro = "dead_metro";
        public const string On_DeadSewer = "dead_sewer";
        public const string On_Respawn = "respawn";
        public const string On_DropAbility = "drop_ability";
        public const string On_TakeAbility = "take_ability";
        public const string On_DropLoot = "drop_loot";
        public const string On_TakeLoot = "take_loot";
        public const string On_Airdrop = "airdrop";

        /// <summary>
        /// The remaining events carry world updates rather than one opponent's action.
        /// </summary>
        public const string On_ResetDailyLeaderboard = "reset_dailyLeaderboard";
        public const string On_SpawnReproducibleItems = "spawn_reproducibleItems";
        public const string On_DestroyExpiredLoots = "destroy_expiredLoots";
        public const string On_DestroyExpiredAbilities = "destroy_expiredAbilities";
        public const string On_ElevatorMoved = "elevator_moved";
        public const string On_UpdateDailyLeaderboard = "update_dailyLeaderboard";
    }
}

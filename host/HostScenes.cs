// Stands in for the game's Unity scenes: each builder makes a scene's objects with the real game
// components, wires the fields the scene would have set, and wakes the roots in a working order.
using System;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using TelneMex.BattleMedal;
using TelneMex.BattleMedal.SocketIO;
using UnityEngine;
using UnityEngine.UI;
using UnitySocketIO;

namespace BattleMedal.Host
{
    public static partial class GameHost
    {
        /// <summary>
        /// The socket components of src/SocketIO whose names start with the prefix, by name.
        /// </summary>
        private static IEnumerable<Type> SocketTypes(string prefix)
        {
            // Only MonoBehaviour types in SocketManager's assembly and namespace are kept. Ordinal
            // name order fixes the order in which the components are added, regardless of how
            // reflection lists the types.
            return typeof(SocketManager).Assembly.GetTypes()
                .Where(t => t.Namespace == typeof(SocketManager).Namespace && t.Name.StartsWith(prefix) && typeof(MonoBehaviour).IsAssignableFrom(t))
                .OrderBy(t => t.Name, StringComparer.Ordinal);
        }

        /// <summary>
        /// Boot scene, kept across scenes: assets, user, socket, scene changes, loading bar, sound,
        /// cursor, popups, error messages, then the game and its login steps.
        /// </summary>
        private static void BuildLoading()
        {
            // Each Root starts inactive, so nothing here wakes until Activate(true) at the end,
            // after every field is wired.
            Assets(Root("AssetManager"));
            Root("UserManager").AddComponent<UserManager>();
            GameObject socket = Root("SocketManager");
            SocketIOController controller = socket.AddComponent<SocketIOController>();
            controller.url = _serverUrl;
            // SocketManager is pointed at the controller on the same object, and that controller's
            // url comes from Start.
            socket.AddComponent<SocketManager>().socket = controller;
            foreach (Type on in SocketTypes("On"))
            {
                socket.AddComponent(on);
            }
            // This sign-in emitter is the only Emit* component in the boot scene; BuildBattle adds
            // the others and leaves this one out.
            socket.AddComponent<EmitSigninWithCustomId>();
            GameObject scenes = Root("SceneController");
            Animator fade = scenes.AddComponent<Animator>();
            scenes.AddComponent<SceneController>().FadeAnimator = fade;
            // The fade Animator has no animation asset; the trigger and completion names are
            // handed to EngineHost.BindTrigger.
            EngineHost.BindTrigger(fade, "SceneFadeOut", "SceneFadeCompleted");
            GameObject loading = Root("LoadingManager");
            LoadingManager loader = loading.AddComponent<LoadingManager>();
            Transform panel = Field(loader, "Loading_Panel", loading.transform).transform;
            // The inner Field runs first, so LoadingBar_Img becomes a child of LoadingBar_Obj,
            // which is itself a child of the panel.
            Field(loader, "LoadingBar_Img", Field(loader, "LoadingBar_Obj", panel).transform);
            Field(loader, "ProgressPercent_Txt", panel);
            // This label is a plain child, not a field. Show prints its text whenever the object
            // is active in the hierarchy.
            Obj("TapToScreen_Txt", Field(loader, "TapToScreen_Obj", panel).transform).AddComponent<Text>().text = "Tap to screen";
            Root("SoundManager").AddComponent<SoundManager>();
            Root("CursorManager").AddComponent<CursorManager>();
            GameObject popups = Root("PopupManager");
            popups.AddComponent<PopupManager>();
            PopupActor popup = popups.AddComponent<PopupActor>();
            // Popup_Panel starts inactive, which hides the popup, while its button panels and
            // texts keep their own active flags.
            Transform popupPanel = Field(popup, "Popup_Panel", popups.transform, false).transform;
            Wire(popup, popupPanel, "Title_Txt", "Message_Txt");
            Field(popup, "OkBtn_Txt", Field(popup, "Ok_Btn", Field(popup, "SingleButton_Panel", popupPanel).transform).transform);
            Transform options = Field(popup, "DoubleButton_Panel", popupPanel).transform;
            Field(popup, "YesBtn_Txt", Field(popup, "Yes_Btn", options).transform);
            Field(popup, "NoBtn_Txt", Field(popup, "No_Btn", options).transform);
            Root("ErrorMessageManager").AddComponent<ErrorMessageManager>();
            GameObject game = Root("GameManager");
            game.AddComponent<GameManager>();
            game.AddComponent<LoginSceneManager>();
            // Activate(true) marks each root DontDestroyOnLoad and wakes the roots in the order
            // made, AssetManager first and GameManager with LoginSceneManager last.
            Activate(true);
        }

        /// <summary>
        /// Menu: home screen with its panels and buttons, profile, inventory and the other menu pages;
        /// every button also gets a click sound and the clickable cursor.
        /// </summary>
        private static void BuildMenu()
        {
            // Menu roots are not kept, so they go away with the scene.
            Root("HomeSceneManager").AddComponent<HomeSceneManager>();
            GameObject ui = Root("HomeUi");
            HomeUiActor home = ui.AddComponent<HomeUiActor>();
            foreach (string panel in new[] { "Home_Panel", "Medals_Panel", "Squad_Panel", "SelectCharacter_Panel", "Inventory_Panel", "Shop_Panel" })
            {
                // All six panels start inactive.
                Field(home, panel, ui.transform, false);
            }
            Wire(home, home.Home_Panel.transform, "Inventory_Btn", "Shop_Btn", "DevNews_Btn", "JoinDiscord_Btn", "GiveFeedback_Btn", "OfficialWebsite_Btn");
            GameObject profile = Root("Profile");
            profile.AddComponent<ProfileManager>();
            profile.AddComponent<ProfileUiActor>();
            GameObject inventory = Root("Inventory");
            inventory.AddComponent<InventoryManager>();
            InventoryUiActor inventoryUi = inventory.AddComponent<InventoryUiActor>();
            // The inventory UI reuses the home's Inventory_Panel instead of making its own, so
            // both components act on one object.
            inventoryUi.Inventory_Panel = home.Inventory_Panel;
            Wire(inventoryUi, home.Inventory_Panel.transform, "Back_Btn", "CharacterName_Txt", "CharacterIcon_Img", "CharacterAvatar_Img");
            Type[] pages =
            {
                typeof(ShopManager), typeof(ShopUiActor), typeof(SquadManager), typeof(SquadUiActor), typeof(MedalsManager), typeof(MedalsUiActor),
                typeof(RewardsManager), typeof(RewardsUiActor), typeof(SettingsManager), typeof(SettingsUiActor)
            };
            // Types are taken in pairs, a manager and its UI actor, on one root named without
            // "Manager"; ShopManager, for example, gives "Shop".
            for (int i = 0; i < pages.Length; i += 2)
            {
                GameObject page = Root(pages[i].Name.Replace("Manager", ""));
                page.AddComponent(pages[i]);
                page.AddComponent(pages[i + 1]);
            }
            // A copy is taken because Activate clears _roots.
            List<GameObject> roots = _roots.ToList();
            Activate();
            // Tree includes inactive objects, so buttons on hidden panels also get a sound and a
            // cursor, added after the roots are awake.
            foreach (GameObject go in roots.SelectMany(Tree).Where(g => g.GetComponent<Button>() != null))
            {
                // "Shop_Btn" becomes "ShopBtn_Clicked". A name with no matching UiSoundFxs member
                // falls back to DefaultBtn_Clicked.
                go.AddComponent<UiSoundActor>().SelectedSound = Enum.TryParse(go.name.Replace("_Btn", "Btn_Clicked"), out UiSoundFxs sound) ? sound : UiSoundFxs.DefaultBtn_Clicked;
                go.AddComponent<CursorActor>().SelectedCursor = Cursors.Clickable;
            }
        }

        /// <summary>
        /// Battle: its managers and spawn points, the battle Emit* components, PC controls, cameras, the
        /// spawn panel, leaderboard, messages and menu button, and a level with ground, a platform, walls,
        /// a sewer and an explosive barrel.
        /// </summary>
        private static void BuildBattle()
        {
            // The layer matrix: dropped loot flies off a dead body instead of touching it.
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("DeadCharacters"), LayerMask.NameToLayer("Default"));
            GameObject managers = Root("BattleManagers");
            managers.AddComponent<GameSceneManager>();
            managers.AddComponent<BattleManager>();
            managers.AddComponent<PlayerManager>();
            managers.AddComponent<OpponentsManager>();
            managers.AddComponent<BattlePrefabsManager>();
            managers.AddComponent<EffectsManager>();
            float[] spawnX = { -12f, -4f, 4f, 12f };
            // The four spawn points are children of the root at the origin, at x -12, -4, 4 and 12
            // with y 2.
            managers.AddComponent<SpawnPointsController>().SpawnPoints = spawnX.Select(x => Obj("SpawnPoint", managers.transform, x, 2f).transform).ToArray();
            GameObject emits = Root("SocketEmits");
            // Every Emit* socket component is added except the sign-in one, which lives on the
            // boot scene's socket object.
            foreach (Type emit in SocketTypes("Emit").Where(t => t != typeof(EmitSigninWithCustomId)))
            {
                emits.AddComponent(emit);
            }
            Root("PlayerControllerManager").AddComponent<PlayerControllerManager>();
            GameObject virtualCamera = Root("VirtualCamera");
            virtualCamera.AddComponent<CinemachineVirtualCamera>();
            virtualCamera.AddComponent<CinemachineTransposer>();
            virtualCamera.AddComponent<CamManager>().isPortraitMode = false;
            GameObject mainCamera = Root("Main Camera");
            mainCamera.tag = "MainCamera";
            mainCamera.transform.position = new Vector3(0f, 0f, -10f);
            // With the camera at z -10 and an orthographic size of 10, the view is 20 units tall.
            mainCamera.AddComponent<Camera>().orthographicSize = 10f;
            GameObject spawnUi = Root("SpawnPanel");
            SpawnPanelActor spawn = spawnUi.AddComponent<SpawnPanelActor>();
            // MainSpawn_Panel starts inactive. FirstSpawnSection is active under it, while
            // RespawnSection and SelectCharacterSection start inactive.
            Transform main = Field(spawn, "MainSpawn_Panel", spawnUi.transform, false).transform;
            Wire(spawn, main, "CC_Name_Txt", "CC_Icon_Img", "CC_Avatar_Img", "CC_AbilityIcon_Img", "CC_PrimaryWeapon_Img", "CC_PrimaryWeaponName_Txt",
                "CC_SecondaryWeapon_Img", "CC_SecondaryWeaponName_Txt", "ChangeCharacter_Btn");
            Wire(spawn, Field(spawn, "FirstSpawnSection", main).transform, "Spawn_Btn", "SpawnBtn_Txt");
            Wire(spawn, Field(spawn, "RespawnSection", main, false).transform, "Respawn_Btn", "RespawnBtn_Txt");
            Field(spawn, "CharacterCard_SpawnPoint", Field(spawn, "SelectCharacterSection", main, false).transform);
            // These texts can be set here because Wire has already created the Text components.
            spawn.SpawnBtn_Txt.text = "Spawn";
            spawn.RespawnBtn_Txt.text = "Respawn";
            LeaderboardUiActor leaderboard = Root("Leaderboard").AddComponent<LeaderboardUiActor>();
            leaderboard.LeaderboardPlayerItem_Obj = Prefabs["LeaderboardPlayerItem_Obj"];
            leaderboard.LeaderboardPlayerSpecialItem_Obj = Prefabs["LeaderboardPlayerSpecialItem_Obj"];
            leaderboard.OpponentColor = Color.white;
            leaderboard.OurPlayerColor = Color.green;
            foreach (Type messages in new[] { typeof(BonusMessageActor), typeof(KillFeedMessageActor), typeof(GameMessageActor), typeof(AttentionMessageActor), typeof(ServerMessageActor) })
            {
                Root(messages.Name).AddComponent(messages);
            }
            Root("GameUi").AddComponent<GameUiActor>();
            // The ground is centred at (0, -1) and is 60 by 2, so its top is at y 0 and it spans x
            // -30 to 30. The 1-wide walls at ±30.5 close those edges.
            Block("Ground", "ground", 0f, -1f, 60f, 2f);
            Block("Platform", "Platform", 8f, 3f, 6f, 0.5f);
            Block("LeftWall", "Wall", -30.5f, 5f, 1f, 14f);
            Block("RightWall", "Wall", 30.5f, 5f, 1f, 14f);
            Block("Sewer", "Sewer", -22f, 0.1f, 3f, 0.2f).AddComponent<SewerActor>();
            // The barrel is made with Obj rather than Root, so it is not held back for Activate.
            GameObject barrel = Obj("Barrel", null, 18f, 0.6f, "Barrel");
            Body(barrel);
            Box(barrel, 1f, 1.2f);
            barrel.AddComponent<ExplosiveActor>();
            Activate();
        }

        /// <summary>
        /// Bot test scene: BotManager, path finding over Platform boxes laid out from the origin,
        /// patrol points, an opponent for the bot to attack and a Bot.cs follower heading for it.
        /// </summary>
        private static void BuildBot()
        {
            GameObject managers = Root("BotManagers");
            managers.AddComponent<UserManager>();
            // The bot scene never runs Loading, so this root carries its own UserManager and
            // AssetManager.
            Assets(managers);
            managers.AddComponent<BattlePrefabsManager>();
            managers.AddComponent<EffectsManager>();
            managers.AddComponent<BotManager>().Bot_Prefab = Prefabs["Bot_Prefab"];
            GameObject paths = Root("PathFinding");
            paths.AddComponent<PathRequestManager>();
            paths.AddComponent<PathFinding>();
            // With topLeft, a box spans right and down from its position. Floor covers x 0 to 30
            // and y 0 to 2, StepA covers x 4 to 8 and y 2 to 4, and StepB and End sit at x 16 and
            // x 28.
            Block("Floor", "Platform", 0f, 2f, 30f, 2f, true);
            Block("StepA", "Platform", 4f, 4f, 4f, 2f, true);
            Block("StepB", "Platform", 16f, 4f, 4f, 2f, true);
            Block("End", "Platform", 28f, 4f, 2f, 2f, true);
            Block("LeftWall", "Wall", -0.5f, 6f, 1f, 10f);
            Block("RightWall", "Wall", 30.5f, 6f, 1f, 10f);
            // Each patrol point sits 0.5 above a surface top: y 2.5 over the Floor and y 4.5 over
            // a step.
            foreach (Vector2 point in new[] { new Vector2(2f, 2.5f), new Vector2(6f, 4.5f), new Vector2(12f, 2.5f), new Vector2(18f, 4.5f), new Vector2(24f, 2.5f) })
            {
                Obj("PatrolPoint", null, point.x, point.y, "PatrolPoint");
            }
            GameObject opponent = Obj("Opponent", null, 26.5f, 3f, "Opponent");
            // The target opponent is just a tagged, scaled box with one body-part actor, standing
            // over the Floor near End.
            opponent.transform.localScale = new Vector3(0.6f, 2f, 1f);
            BodyPartActor target = opponent.AddComponent<BodyPartActor>();
            target.Part = BodyPart.Body;
            target.InitCollider("opponent");
            Activate();
            // The follower is added after Activate, at (21, 2.4), with the opponent's transform as
            // its target.
            Obj("Follower", null, 21f, 2.4f).AddComponent<Bot>().target = opponent.transform;
        }
    }
}

// Stands in for Unity's part of the game: it builds the scenes and prefabs in code, loads the asset
// data, runs the player loop and feeds the typed input (click, key, mouse, wait, show).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using TelneMex.BattleMedal;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace BattleMedal.Host
{
    /// <summary>
    /// The start of the game: Program and the tests drive it through Start, Run and Execute.
    /// </summary>
    public static partial class GameHost
    {
        public const float FrameTime = 1f / 60f;

        private static readonly System.Diagnostics.Stopwatch _clock = System.Diagnostics.Stopwatch.StartNew();
        private static readonly List<GameObject> _roots = new List<GameObject>();
        private static string _serverUrl;

        /// <summary>True once a "quit" command was executed.</summary>
        public static bool Quit { get; private set; }

        #region START AND FRAMES

        /// <summary>
        /// Starts the game afresh: boot scene "Loading", or the bot scene when scene is "Bot".
        /// </summary>
        public static void Start(string serverUrl, string deviceId, string scene = null)
        {
            EngineHost.Reset();
            EngineHost.DeviceId = deviceId;
            EngineHost.MousePosition = new Vector3(EngineHost.ScreenWidth / 2f, EngineHost.ScreenHeight / 2f, 0f);
            _serverUrl = serverUrl;
            _roots.Clear();
            Quit = false;
            BuildPrefabs();
            LoadAssets();
            EngineHost.RegisterScene("Loading", BuildLoading);
            EngineHost.RegisterScene("Menu", BuildMenu);
            EngineHost.RegisterScene("NewScene", BuildBattle);
            EngineHost.RegisterScene("Bot", BuildBot);
            EngineHost.LoadScene(scene == "Bot" ? "Bot" : "Loading");
        }

        /// <summary>
        /// Runs frames of 1/60 s for the given simulated time, sleeping so that it keeps pace with real time.
        /// </summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            double start = _clock.Elapsed.TotalSeconds;
            for (int i = 1; i <= frames; i++)
            {
                EngineHost.Tick(FrameTime);
                double ahead = start + i * FrameTime - _clock.Elapsed.TotalSeconds;
                if (ahead > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(ahead));
                }
            }
        }

        #endregion

        #region COMMANDS

        /// <summary>
        /// Executes one typed command and returns what it prints.
        /// </summary>
        public static string Execute(string line)
        {
            string[] words = (line ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return "";
            }
            try
            {
                switch (words[0])
                {
                    case "click":
                        return Click(words[1]);
                    case "key":
                        KeyCode key = Enum.Parse<KeyCode>(words[1], true);
                        EngineHost.SetKey(key, true);
                        Run(Math.Max(Number(words[2]), FrameTime));
                        EngineHost.SetKey(key, false);
                        Run(FrameTime);
                        return "";
                    case "mouse":
                        EngineHost.MousePosition = new Vector3(Number(words[1]), Number(words[2]), 0f);
                        return "";
                    case "mousebutton":
                        EngineHost.SetMouseButton(0, true);
                        Run(Math.Max(Number(words[1]), FrameTime));
                        EngineHost.SetMouseButton(0, false);
                        Run(FrameTime);
                        return "";
                    case "wait":
                        Run(Number(words[1]));
                        return "";
                    case "show":
                        return Show();
                    case "quit":
                        Quit = true;
                        return "";
                }
                return "unknown command: " + words[0];
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                return "bad command: " + line;
            }
        }

        private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

        /// <summary>
        /// Presses the active button with that name ("Parent/Name" picks among equal names): the pointer
        /// enter and click handlers on its object, its onClick, then the pointer exit handlers.
        /// </summary>
        private static string Click(string name)
        {
            GameObject target = Find(name);
            Button button = target == null ? null : target.GetComponent<Button>();
            if (button == null)
            {
                return "no button " + name;
            }
            var pointer = new PointerEventData();
            Guard(() =>
            {
                foreach (IPointerEnterHandler handler in target.GetComponents<IPointerEnterHandler>())
                {
                    handler.OnPointerEnter(pointer);
                }
                foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
                {
                    handler.OnPointerClick(pointer);
                }
            });
            Guard(() => button.onClick.Invoke());
            Guard(() =>
            {
                foreach (IPointerExitHandler handler in target.GetComponents<IPointerExitHandler>())
                {
                    handler.OnPointerExit(pointer);
                }
            });
            return "";
        }

        /// <summary>
        /// Prints an exception thrown by game code the way the engine logs the ones of message methods.
        /// </summary>
        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError($"{e.GetType().Name}: {e.Message} {e.StackTrace?.Split('\n')[0].Trim()}");
            }
        }

        /// <summary>
        /// The first live object active in the hierarchy with that name, or "Parent/Name".
        /// </summary>
        public static GameObject Find(string name)
        {
            int slash = name.IndexOf('/');
            return EngineHost.LiveObjects.FirstOrDefault(g => g.activeInHierarchy && (slash < 0 ? g.name == name
                : g.name == name.Substring(slash + 1) && g.transform.parent != null && g.transform.parent.name == name.Substring(0, slash)));
        }

        #endregion

        #region SHOW

        /// <summary>
        /// Scene, open panels and sections, texts, music, cursor, players, pickups and, in the bot scene, the bots.
        /// </summary>
        public static string Show()
        {
            var text = new StringBuilder();
            text.AppendLine("scene: " + SceneManager.GetActiveScene().name);
            List<GameObject> live = EngineHost.LiveObjects.Where(g => g.activeInHierarchy).ToList();
            foreach (GameObject panel in live.Where(g => g.name.EndsWith("_Panel") || g.name.EndsWith("Section")))
            {
                text.AppendLine("panel: " + panel.name);
            }
            foreach (Text label in live.Select(g => g.GetComponent<Text>()).Where(t => t != null && !string.IsNullOrEmpty(t.text)))
            {
                text.AppendLine($"text: {label.name} = {label.text}");
            }
            AudioSource music = SoundManager.Instance == null ? null : SoundManager.Instance.GetComponent<AudioSource>();
            if (music != null)
            {
                text.AppendLine($"music: {(music.clip == null ? "none" : music.clip.name)}{(music.loop ? " (loop)" : "")}");
            }
            text.AppendLine("cursor: " + (Cursor.CurrentTexture == null ? "default" : Cursor.CurrentTexture.name));
            if (PlayerManager.Instance != null && PlayerManager.Instance.playerActor != null)
            {
                PlayerData data = PlayerManager.Instance.playerData;
                text.AppendLine($"player: {data.nickname} {data.character} at {Where(PlayerManager.Instance.playerActor.transform)} health {data.health}{(data.isDead ? " dead" : "")}");
            }
            if (OpponentsManager.Instance != null)
            {
                foreach (KeyValuePair<string, OpponentActor> pair in OpponentsManager.Instance.opponentsInBattle.Where(p => p.Value != null))
                {
                    CharacterHealthActor health = pair.Value.GetComponent<CharacterHealthActor>();
                    text.AppendLine($"opponent: {pair.Key} at {Where(pair.Value.transform)} health {health.CurrentHealth}");
                }
            }
            foreach (BotControllerActor bot in live.Select(g => g.GetComponent<BotControllerActor>()).Where(b => b != null))
            {
                text.AppendLine($"bot: {bot.name} at {Where(bot.transform)} " + string.Join(" ",
                    new[] { "currentState", "currentTarget", "isTargetSelected", "isFiring", "_grounded", "targetIndex" }
                        .Select(f => f + "=" + Private(bot, f))) + " path=" + ((Array)Private(bot, "path"))?.Length);
            }
            foreach (Bot follower in live.Select(g => g.GetComponent<Bot>()).Where(b => b != null))
            {
                text.AppendLine($"follower: {follower.name} at {Where(follower.transform)} target {(follower.target == null ? "none" : Where(follower.target))}");
            }
            foreach (AbilityActor pickup in live.Select(g => g.GetComponent<AbilityActor>()).Where(a => a != null))
            {
                text.AppendLine($"pickup: {pickup.abilityId} at {Where(pickup.transform)}");
            }
            int bullets = live.Count(g => g.GetComponent<BulletActor>() != null);
            if (bullets > 0)
            {
                text.AppendLine("bullets: " + bullets);
            }
            return text.ToString().TrimEnd();
        }

        private static string Where(Transform t) => FormattableString.Invariant($"({t.position.x:0.00}, {t.position.y:0.00})");

        private static object Private(object owner, string field)
        {
            object value = owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.GetValue(owner);
            return value is Vector2 v ? FormattableString.Invariant($"({v.x:0.00}, {v.y:0.00})") : value;
        }

        #endregion

        #region BUILDING HELPERS

        /// <summary>
        /// A new object, a child of parent when given, at a local position.
        /// </summary>
        private static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, string tag = null)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.transform.localPosition = new Vector3(x, y, 0f);
            if (tag != null)
            {
                go.tag = tag;
            }
            return go;
        }

        /// <summary>
        /// An inactive scene root: its components wake only in Activate, once their fields are wired.
        /// </summary>
        private static GameObject Root(string name, float x = 0f, float y = 0f)
        {
            GameObject go = Obj(name, null, x, y);
            go.SetActive(false);
            _roots.Add(go);
            return go;
        }

        /// <summary>
        /// Activates the roots made since the last call, in the order they were made.
        /// </summary>
        private static void Activate(bool keep = false)
        {
            foreach (GameObject root in _roots)
            {
                if (keep)
                {
                    UnityEngine.Object.DontDestroyOnLoad(root);
                }
                root.SetActive(true);
            }
            _roots.Clear();
        }

        /// <summary>
        /// A child named after the owner's field, assigned to it: the object, its transform or a new
        /// component of the field's type.
        /// </summary>
        private static GameObject Field(Component owner, string field, Transform parent, bool active = true)
        {
            FieldInfo info = owner.GetType().GetField(field);
            GameObject go = Obj(field, parent);
            Type type = info.FieldType;
            info.SetValue(owner, type == typeof(GameObject) ? go : type == typeof(Transform) ? go.transform : (object)go.AddComponent(type));
            go.SetActive(active);
            return go;
        }

        private static void Wire(Component owner, Transform parent, params string[] fields)
        {
            foreach (string field in fields)
            {
                Field(owner, field, parent);
            }
        }

        /// <summary>
        /// Sets each field of that name on the root's components to the target: the object, its
        /// transform, or its component of the field's type.
        /// </summary>
        private static void Link(GameObject root, GameObject target, string field = null)
        {
            foreach (Component component in root.GetComponents<Component>())
            {
                FieldInfo info = component.GetType().GetField(field ?? target.name);
                if (info == null)
                {
                    continue;
                }
                Type type = info.FieldType;
                object value = type == typeof(GameObject) ? target : type == typeof(Transform) ? target.transform
                    : target.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
                if (value != null)
                {
                    info.SetValue(component, value);
                }
            }
        }

        private static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
        {
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            box.isTrigger = trigger;
            return box;
        }

        private static Rigidbody2D Body(GameObject go, float gravityScale = 1f, bool kinematic = false)
        {
            Rigidbody2D body = go.GetComponent<Rigidbody2D>() ?? go.AddComponent<Rigidbody2D>();
            body.gravityScale = gravityScale;
            body.isKinematic = kinematic;
            return body;
        }

        /// <summary>
        /// A static level box on layer Ground (walls on Default); topLeft puts the pivot at its
        /// top-left corner, the way Grid reads Platform boxes.
        /// </summary>
        private static GameObject Block(string name, string tag, float x, float y, float width, float height, bool topLeft = false)
        {
            GameObject go = Obj(name, null, x, y, tag);
            go.layer = LayerMask.NameToLayer(tag == "Wall" ? "Default" : "Ground");
            Box(go, width, height).offset = topLeft ? new Vector2(width / 2f, -height / 2f) : Vector2.zero;
            return go;
        }

        /// <summary>
        /// Every object of the tree, inactive ones too.
        /// </summary>
        private static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            for (int i = 0; i < root.transform.childCount; i++)
            {
                foreach (GameObject go in Tree(root.transform.GetChild(i).gameObject))
                {
                    yield return go;
                }
            }
        }

        #endregion
    }
}

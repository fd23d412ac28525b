// The start: does the engine's part of starting the game and no more. It builds the first scene's
// objects, adds each loaded scene's objects (the scenes themselves are not written), runs the frames and
// works the controls by typed commands, printing what they show.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.MainManagers.InApps;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Airplanes;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Loot;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Controllers.World.ZoneSystem.ZoneApi;
using Assets.Scripts.Models;
using Assets.Scripts.Models.MovementObjects;
using Assets.Scripts.Models.MovementObjects.Door;
using Assets.Scripts.Network;
using Assets.Scripts.UI.UiBaseControllers;
using Assets.Scripts.UI.UiHelpScripts;
using ParseServer;
using RestSharp;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

namespace Play
{
    public class Host
    {
        private const string ApplicationId = "island-survival";
        private const string RestApiKey = "island-survival-rest";
        private static readonly string[] Islands = { "FarmIsland", "HarborIsland", "LootIsland" };
        // Where the island's scene holds its objects: the player starts at the respawn position facing +z,
        // the world objects stand ahead of him.
        private static readonly Vector3 RespawnPosition = new Vector3(500f, 1f, 500f);

        private readonly string _dataFolder;
        private readonly TextWriter _output;
        private HttpWatch _http;
        private LocalParseServer _server;

        public Host(string dataFolder, TextWriter output)
        {
            _dataFolder = Path.GetFullPath(dataFolder);
            _output = output;
        }

        // Set by Application.Quit.
        public bool Quit { get; private set; }

        // The errors and exceptions the game logged.
        public List<string> Errors { get; } = new List<string>();

        public void Start()
        {
            // This clears what an earlier run in this process left, before anything is created.
            EngineLoop.Reset();
            Directory.CreateDirectory(_dataFolder);
            // It is set before the game's objects exist, so everything they save goes under the
            // data folder.
            Application.persistentDataPath = _dataFolder;
            Application.logMessageReceived += OnLog;
            Application.quitting += () => Quit = true;
            _http = new HttpWatch();
            _server = new LocalParseServer(_dataFolder, ApplicationId, RestApiKey);
            _server.Start();
            // RestSharp's time-out is in milliseconds: 5 s, the same as the longest a frame waits
            // for answers.
            ServerTimeManager.Client = new RestClient(_server.RootUrl) { Timeout = 5000 };
            // The first requests of a process are slow to start (the HTTP client is compiled on first use):
            // a request of each kind before the first frame, as the engine's own start would take that time.
            RestClient warmUp = new RestClient(_server.RootUrl);
            warmUp.Execute(new RestRequest(Method.GET));
            warmUp.Execute(new RestRequest(Method.POST).AddParameter("application/json", "{}", ParameterType.RequestBody));
            // A new start of the program (tests start several in one process): no store connection yet.
            OihInAppController.m_StoreController = null;
            // The store's console: the game's products at their default prices.
            foreach (JSONObject slot in new JSONObject(Resources.Load<TextAsset>("References/MoneyShop").text)["slots"].list)
            {
                // A later slot with the same inner name overwrites the earlier price.
                UnityPurchasing.Prices[slot["inner_name"].str] = (decimal)slot["default_price_tag"].n;
            }
            // This is subscribed before the first scene's objects exist, so no scene load they
            // start is missed.
            SceneManager.sceneLoaded += OnSceneLoaded;
            BuildFirstScene();
        }

        public void Stop()
        {
            EngineLoop.Reset();
            // The null checks let Stop run after a Start that failed partway or never ran.
            _server?.Stop();
            _http?.Dispose();
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception)
            {
                // Logs may arrive from other threads, such as request callbacks. Warnings, plain
                // messages and stack traces are not kept.
                lock (Errors)
                {
                    Errors.Add(condition);
                }
            }
        }

        private void BuildFirstScene()
        {
            GameObject gameManager = new GameObject("GameManager");
            ParseRestGameServerApi serverApi = gameManager.AddComponent<ParseRestGameServerApi>();
            // The game's api reaches the local server with the same id and key the server was
            // started with.
            serverApi.ServerUrl = _server.Url;
            serverApi.ApplicationId = ApplicationId;
            serverApi.RestApiKey = RestApiKey;
            gameManager.AddComponent<RewardedVideoPlayer>();
            gameManager.AddComponent<DontDestroyObject>();
            new GameObject("SocialManager").AddComponent<SocialManager>().transform.parent = gameManager.transform;
            // The game manager is added last, after the server api, the video player and the
            // social manager it may look up.
            gameManager.AddComponent<GameManager>();

            GameObject uiRoot = new GameObject("UIRoot");
            uiRoot.AddComponent<UIRoot>();
            uiRoot.AddComponent<DontDestroyObject>();
            AddChild(uiRoot, "Prefabs/UI/LoaderScreen");
            new GameObject("UICamera").AddComponent<UICamera>().transform.parent = uiRoot.transform;
            AddChild(uiRoot, "Prefabs/UI/FullScreenTextController");
        }

        private static GameObject AddChild(GameObject parent, string prefab)
        {
            GameObject child = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefab), parent.transform);
            // Without "(Clone)" the UI paths read as the prefab names, which is what Find and
            // Screen match. It also keeps these children from being taken for objects the game
            // made.
            child.name = child.name.Replace("(Clone)", "");
            return child;
        }

        // The objects that the loaded scene holds and the code looks up.
        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene.name == "MainMenuSceneNew")
            {
                // The tag makes this Camera.main while the menu is shown, so See has a camera
                // there.
                GameObject camera = new GameObject("BackgroundCamera") { tag = "MainCamera" };
                camera.AddComponent<Camera>();
                new GameObject("BackgroundCameraSelector").AddComponent<BackgroundCameraSelector>().Cameras = new[] { camera };
            }
            else if (Islands.Contains(scene.name))
            {
                // Every island in the list gets this same layout, placed relative to the respawn
                // position.
                new GameObject("RespawnPosition").transform.position = RespawnPosition;
                GameObject ground = new GameObject("Terrain");
                Terrain terrain = ground.AddComponent<Terrain>();
                ground.AddComponent<TerrainCollider>();
                terrain.terrainData.treeInstances = new[] { new TreeInstance { position = new Vector3(0.5f, 0f, 0.512f), heightScale = 1f } };
                GameObject sky = new GameObject("Sky");
                sky.AddComponent<TOD_Sky>();
                new GameObject("SkyCamera").AddComponent<Camera>().transform.parent = sky.transform;
                new GameObject("CarPlacer").AddComponent<CarPlacer>().transform.position = RespawnPosition + new Vector3(8f, -1f, 4f);
                // The sea 41 m ahead, and the fish spawner (a manager at the scene's origin).
                GameObject sea = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scene/WaterVolumeController+BoxCollider"), RespawnPosition + new Vector3(0f, -1.3f, 71f), Quaternion.identity);
                // For a box of unit size, the 60 m depth puts the near edge at 71 − 30 = 41 m
                // ahead.
                sea.transform.localScale = new Vector3(120f, 1f, 60f);
                sea.GetComponent<WaterVolumeController>().WaterMeshHiQuality.gameObject.AddComponent<RenderQueueWaterEditor>();
                new GameObject("FishSpawnController").AddComponent<FishSpawnController>().FishPrefab = Resources.Load<GameObject>("Scene/FishController+Animation+BoxCollider");
                // The passing airplanes' route, 150 m over the island: the drop lands 4 m ahead of the start.
                GameObject route = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scene/PassingAirplane"), RespawnPosition + new Vector3(-0.7f, 149f, 4f), Quaternion.identity);
                new GameObject("PassingAirplaneManager").AddComponent<PassingAirplaneManager>().AirplaneModel = route.GetComponent<PassingAirplane>();
                // A wolf's habitat 60 m to the left, 12 m across.
                GameObject habitats = new GameObject("AnimalsSpawnZones");
                habitats.AddComponent<AnimalsSpawnZonesAggregator>();
                AddZone<AnimalsSpawnZone, NavigationZoneApi>(habitats, RespawnPosition + new Vector3(-60f, -1f, 0f), 12f).SpawnList = new List<SerializedAnimalSpawnObject>
                {
                    new SerializedAnimalSpawnObject { SpawnableAnimal = AnimalType.Wolf, Amount = 1, Chance = 100f }
                };
                // A loot zone 101 m to the right: its box is filled when the island loads with the player away.
                GameObject lootZone = new GameObject("LootZone");
                // It is parented first, then placed. Position is in world space, so the zone
                // stands 101 m right of the start whatever its parent.
                lootZone.transform.parent = new GameObject("LootManager").AddComponent<LootManager>().transform;
                lootZone.transform.position = RespawnPosition + new Vector3(101f, -1f, 0f);
                lootZone.AddComponent<LootZone>();
                GameObject lootPoint = new GameObject("LootPoint");
                lootPoint.transform.parent = lootZone.transform;
                lootPoint.transform.localPosition = Vector3.zero;
                lootPoint.AddComponent<LootPoint>();
                UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scene/LootInventoryBox+BoxCollider"), lootPoint.transform).transform.localPosition = new Vector3(0f, 0.5f, 0f);
                // A console right of the start, linked to a door ahead of it whose leaf slides up 2.5 m when open.
                GameObject leaf = new GameObject("DoorLeaf");
                leaf.transform.position = RespawnPosition + new Vector3(3f, 0.25f, 9f);
                leaf.transform.localScale = new Vector3(2f, 2.5f, 0.2f);
                leaf.AddComponent<BoxCollider>();
                DoorLeaf doorLeaf = leaf.AddComponent<DoorLeaf>();
                doorLeaf.LinkedWayPoints = new[] { AddWayPoint(leaf.transform.position + new Vector3(0f, 2.5f, 0f)), AddWayPoint(leaf.transform.position) };
                Door door = new GameObject("Door").AddComponent<Door>();
                door.DoorLeaves = new[] { doorLeaf };
                // The console stands 6 m short of the door, and both are 3 m right of the start.
                GameObject console = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scene/BaseConsole+BoxCollider"), RespawnPosition + new Vector3(3f, 0.5f, 3f), Quaternion.identity);
                console.GetComponent<BaseConsole>().LinkedObjects = new BaseActivatedObject[] { door };
                // The boat at the shore, left of the tree.
                GameObject boat = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scene/BoatController+BoxCollider"), RespawnPosition + new Vector3(-3f, -1f, 16f), Quaternion.identity);
                // The centre sits at half the 1.5 m height, so the box's base is at the boat's
                // origin.
                boat.GetComponent<BoxCollider>().center = new Vector3(0f, 0.75f, 0f);
                boat.GetComponent<BoxCollider>().size = new Vector3(2f, 1.5f, 4f);
                // The resource zones: wood logs, and stones and wood lying on the ground.
                GameObject zones = new GameObject("ResourceSpawnZones");
                zones.AddComponent<ResourceSpawnZonesAgregator>();
                AddZone<ResourceProducersSpawnZone>(zones, RespawnPosition + new Vector3(3f, -1f, 10.35f)).SpawnList = new List<SerializedResourceProducerSpawnType>
                {
                    new SerializedResourceProducerSpawnType { ResourceProducerPlacerType = ResourceProducerType.WoodLogs, Amount = 1, Chance = 100f }
                };
                AddItemsZone(zones, RespawnPosition + new Vector3(5f, -1f, 1f), "stone", 3, "wood", 2);
                // Guns to the left; the bow and tools ahead of them.
                AddItemsZone(zones, RespawnPosition + new Vector3(-6f, -1f, 0f), "pistol", 1, "ammo_pistol", 10, "rifle", 1, "ammo_colt", 2);
                AddItemsZone(zones, RespawnPosition + new Vector3(-6f, -1f, 7f), "bow", 1, "arrow", 3, "fishing_rod", 1, "torch", 1, "hammer", 1);
            }
        }

        // A spawn zone whose area is a small triangle at the given place.
        private static T AddZone<T>(GameObject parent, Vector3 place) where T : Component => AddZone<T, TriangulateZoneApi>(parent, place, 0.1f);

        // A spawn zone with the area's api the zone's kind reads: a right triangle with sides of the given size.
        private static T AddZone<T, TApi>(GameObject parent, Vector3 place, float size) where T : Component where TApi : Component
        {
            GameObject zone = new GameObject(typeof(T).Name);
            zone.transform.parent = parent.transform;
            zone.AddComponent<MeshRenderer>();
            // The vertices are the place itself, not offsets: the zone and its parent stay at the
            // origin, so local and world points coincide. The triangle's legs run along +x and +z.
            zone.AddComponent<MeshFilter>().sharedMesh.vertices = new[] { place, place + new Vector3(size, 0f, 0f), place + new Vector3(0f, 0f, size) };
            zone.GetComponent<MeshFilter>().sharedMesh.triangles = new[] { 0, 1, 2 };
            zone.AddComponent<TApi>();
            return zone.AddComponent<T>();
        }

        // A way point that a moving object reaches at 1 m a second.
        private static WayPoint AddWayPoint(Vector3 place)
        {
            WayPoint point = new GameObject("WayPoint").AddComponent<WayPoint>();
            point.transform.position = place;
            point.MoveValue = 1f;
            return point;
        }

        // A zone of items on the ground: pairs of the item's name and how many lie there.
        private static void AddItemsZone(GameObject parent, Vector3 place, params object[] items)
        {
            List<SerializedWorldItemSpawnType> spawnList = new List<SerializedWorldItemSpawnType>();
            // Items come in pairs, so an odd count, or a count that is not a boxed int, throws.
            for (int i = 0; i < items.Length; i += 2)
            {
                GameObject template = new GameObject((string)items[i]);
                // Kept inactive, the template takes no part in the world, and See never lists it.
                template.SetActive(false);
                WorldItem item = template.AddComponent<WorldItem>();
                item.ItemType = (string)items[i];
                spawnList.Add(new SerializedWorldItemSpawnType { WorldItemToSpawn = item, Amount = (int)items[i + 1], Chance = 100f });
            }
            // The default zone is a 0.1 m triangle, so whatever spawns lands at the place.
            AddZone<WorldItemsSpawnZone>(parent, place).SpawnList = spawnList;
        }

        // Runs frames for the game seconds given. In the engine frames follow real time, so a server's answer
        // comes within the game's time-outs: here a frame lasts a millisecond at least (game time runs at most
        // 33 times as fast), and waits while the game has a request out.
        public void Wait(float seconds)
        {
            // Seconds are rounded to whole steps, at least one. With a step of 0.02 s, 1.5 s is 75
            // frames and 0 s is one frame. Quit stops the loop at once.
            int frames = Math.Max(1, (int)Math.Round(seconds / EngineLoop.Step));
            for (int i = 0; i < frames && !Quit; i++)
            {
                // The wait comes before each frame, so answers to requests made in the previous
                // frame are in before this one runs.
                _http.WaitForAnswers();
                EngineLoop.RunFrame();
            }
        }

        // A tap is handled within a frame: what it destroyed is gone at that frame's end, then a frame runs.
        private void EndOfFrame()
        {
            EngineLoop.DestroyPending();
            Wait(0f);
        }

        // One command as typed; false once the program should end.
        public bool Execute(string line)
        {
            string[] words = Split(line);
            if (words.Length == 0)
            {
                return !Quit;
            }
            // Only the command is lower-cased. Object paths, labels and key names keep their case.
            string command = words[0].ToLowerInvariant();
            try
            {
                switch (command)
                {
                    case "wait":
                        Wait(Number(words, 1));
                        break;
                    case "click":
                        UICamera.Click(Find(words, 1));
                        EndOfFrame();
                        break;
                    case "press":
                    case "release":
                        UICamera.Press(Find(words, 1), command == "press");
                        EndOfFrame();
                        break;
                    case "drag":
                        Drag(Find(words, 1), words.Length > 2 ? words[2] : "");
                        EndOfFrame();
                        break;
                    case "pick":
                        // The rest of the line is one value, its words joined by single spaces.
                        Pick(Find(words, 1), words.Length > 2 ? string.Join(" ", words.Skip(2)) : null);
                        EndOfFrame();
                        break;
                    case "key":
                        Key(words.Length > 1 ? words[1] : "", Number(words, 2));
                        break;
                    case "look":
                        Look(Number(words, 1), Number(words, 2));
                        break;
                    case "walk":
                        Walk(Number(words, 1), Number(words, 2), Number(words, 3));
                        break;
                    case "screen":
                        _output.Write(Screen());
                        break;
                    case "see":
                        _output.Write(See(words.Length > 1 ? Number(words, 1) : 15f));
                        break;
                    case "quit":
                        Quit = true;
                        break;
                    default:
                        _output.WriteLine("unknown command: " + command);
                        break;
                }
            }
            catch (HostException e)
            {
                // Only the host's own errors are printed and the loop goes on. Any other exception
                // leaves Execute.
                _output.WriteLine(e.Message);
            }
            return !Quit;
        }

        private static string[] Split(string line)
        {
            List<string> words = new List<string>();
            StringBuilder word = null;
            bool inBrackets = false;
            foreach (char c in line.Trim())
            {
                if (char.IsWhiteSpace(c) && !inBrackets)
                {
                    if (word != null)
                    {
                        words.Add(word.ToString());
                        word = null;
                    }
                    continue;
                }
                // The state switches before the character is added, so spaces inside [...] stay in
                // the word and the brackets are kept: "click [Buy now]" gives two words. An
                // unclosed "[" makes the rest of the line one word, and an empty line gives no
                // words.
                inBrackets = c == '[' ? true : c == ']' ? false : inBrackets;
                (word = word ?? new StringBuilder()).Append(c);
            }
            if (word != null)
            {
                words.Add(word.ToString());
            }
            return words.ToArray();
        }

        private static float Number(string[] words, int index)
        {
            // Invariant culture makes "1.5" parse the same on every machine. A missing or
            // unreadable number aborts only this command, with a message.
            if (words.Length <= index || !float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            {
                throw new HostException("a number is missing: " + string.Join(" ", words));
            }
            return value;
        }

        // A KeyCode, a joystick button ([Joystick A]) or a joystick axis held at a value ([Joystick Vertical 1]=1).
        private void Key(string name, float seconds)
        {
            if (name.StartsWith("[") && name.Contains("]"))
            {
                string control = name.Substring(1, name.IndexOf(']') - 1);
                // This is the text after "]" with any "=" stripped. A number holds the axis;
                // anything else, even nothing, presses the control as a button.
                string value = name.Substring(name.IndexOf(']') + 1).TrimStart('=');
                if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float axis))
                {
                    // The axis goes back to 0 afterwards, not to any earlier value.
                    Input.SetAxis(control, axis);
                    Wait(seconds);
                    Input.SetAxis(control, 0f);
                }
                else
                {
                    Input.PressButton(control);
                    Wait(seconds);
                    Input.ReleaseButton(control);
                }
                // One more frame, so the release is seen before the next command.
                Wait(0f);
                return;
            }
            // Keys held together: W+LeftShift.
            KeyCode[] keys = name.Split('+').Select(part => Enum.TryParse(part, out KeyCode key) ? key : throw new HostException("unknown key: " + part)).ToArray();
            Array.ForEach(keys, Input.PressKey);
            Wait(seconds);
            Array.ForEach(keys, Input.ReleaseKey);
            Wait(0f);
        }

        // A swipe on the right half of the screen, over a few frames.
        private void Look(float dx, float dy) => Swipe(new Vector2(UnityEngine.Screen.width * 0.75f, UnityEngine.Screen.height * 0.5f), dx, dy, 0f);

        // The movement stick: a finger put on the left half of the screen, moved by DX, DY pixels and held there S seconds.
        private void Walk(float dx, float dy, float seconds) => Swipe(new Vector2(UnityEngine.Screen.width * 0.25f, UnityEngine.Screen.height * 0.5f), dx, dy, seconds);

        private void Swipe(Vector2 start, float dx, float dy, float hold)
        {
            const int steps = 5;
            Input.SetTouches(new Touch { fingerId = 7, position = start, phase = TouchPhase.Began });
            Wait(0f);
            for (int i = 1; i <= steps; i++)
            {
                // Each move gets its own frame at fifths of the offset: a 100 px swipe passes 20,
                // 40, 60, 80 and 100 px. The same finger id in every phase lets the game follow
                // one touch. A look takes seven frames; a walk takes seven plus those of the hold.
                Input.SetTouches(new Touch { fingerId = 7, position = start + new Vector2(dx, dy) * i / steps, phase = TouchPhase.Moved });
                Wait(0f);
            }
            if (hold > 0f)
            {
                Wait(hold);
            }
            // The finger is lifted where the last move left it, in a frame of its own.
            Input.SetTouches(new Touch { fingerId = 7, position = start + new Vector2(dx, dy), phase = TouchPhase.Ended });
            Wait(0f);
        }

        // Onto an object, or by an offset in pixels ("DX,DY") where nothing is dropped on.
        private static void Drag(GameObject go, string target)
        {
            string[] offset = target.Split(',');
            // Both parts must be numbers. "10,abc" or a lone number is taken as an object's path.
            if (offset.Length == 2 && float.TryParse(offset[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)
                && float.TryParse(offset[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dy))
            {
                UICamera.DragAndDrop(go, new Vector2(dx, dy), null);
                return;
            }
            // The drag words are rebuilt so that a failed lookup names the target in its message.
            UICamera.DragAndDrop(go, new Vector2(10f, 10f), Find(new[] { "drag", target }, 1));
        }

        // The value picked from a popup list (its first item when none is given).
        private static void Pick(GameObject go, string value)
        {
            UIPopupList list = go.GetComponent<UIPopupList>() ?? go.GetComponentInChildren<UIPopupList>();
            if (list == null)
            {
                throw new HostException("no popup list: " + go.name);
            }
            // With no value the first item is picked. An empty list gives no value, which the
            // check below rejects, listing the items.
            value = value ?? list.items.FirstOrDefault();
            if (!list.items.Contains(value))
            {
                throw new HostException("no such value in " + go.name + ": " + value + " (" + string.Join(", ", list.items) + ")");
            }
            list.Select(value);
        }

        // The first visible object whose path under the UI root (or, outside the UI, whose name) ends with
        // the given path; [text] picks the clickable object that shows that label text.
        private static GameObject Find(string[] words, int index)
        {
            if (words.Length <= index)
            {
                throw new HostException("an object is missing: " + string.Join(" ", words));
            }
            string path = words[index];
            if (path.StartsWith("[") && path.Contains("]"))
            {
                // The label's nearest object (itself or a parent) holding something clickable, or the object
                // at the path after "]/" ([text]/BuyButton).
                string text = path.Substring(1, path.IndexOf(']') - 1);
                string rest = path.Substring(path.IndexOf(']') + 1).TrimStart('/');
                foreach (UILabel label in UiObjects().SelectMany(go => go.Components.OfType<UILabel>()).Where(label => label.text == text))
                {
                    for (Transform t = label.transform; t != null && t.gameObject != UiRoot; t = t.parent)
                    {
                        // At each level up from the label the whole subtree is searched, so the
                        // nearest ancestor holding a match wins, and the match may be a sibling of
                        // the label. The UI root is never searched, so a label cannot match
                        // objects in another branch.
                        GameObject clickable = Tree(t.gameObject).FirstOrDefault(go => go.activeInHierarchy && (rest == "" ? IsClickable(go) : PathOf(go).EndsWith("/" + rest)));
                        if (clickable != null)
                        {
                            return clickable;
                        }
                    }
                }
                throw new HostException("no object shows: " + text);
            }
            foreach (GameObject go in UiObjects())
            {
                string full = PathOf(go);
                // The "/" keeps suffixes on name boundaries: "Button" matches "Panel/Button" but
                // not "Panel/BuyButton". UI objects are tried before world objects, depth first,
                // and the first match wins.
                if (full == path || full.EndsWith("/" + path))
                {
                    return go;
                }
            }
            // Outside the UI a bare name matches at any depth. Inactive objects never match.
            GameObject world = GameObject.Live.Find(go => go.activeInHierarchy && (go.name == path || PathOf(go).EndsWith("/" + path)));
            return world ?? throw new HostException("no such object: " + path);
        }

        /// <summary>
        /// This is the first UI root, or null when there is none. Then UiObjects is empty and
        /// PathOf gives full paths.
        /// </summary>
        private static GameObject UiRoot => UIRoot.list.Count > 0 ? UIRoot.list[0].gameObject : null;

        // The visible objects under the UI root, depth first.
        private static IEnumerable<GameObject> UiObjects()
        {
            GameObject root = UiRoot;
            return root == null ? Enumerable.Empty<GameObject>() : Tree(root).Where(go => go.activeInHierarchy);
        }

        private static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            // The children are copied first, so objects added or removed while the walk is
            // suspended do not disturb it.
            foreach (Transform child in go.transform.Children.ToArray())
            {
                foreach (GameObject g in Tree(child.gameObject))
                {
                    yield return g;
                }
            }
        }

        private static string PathOf(GameObject go)
        {
            string path = go.name;
            // The walk stops below the UI root, so UI paths leave out the root's name. For other
            // objects the path runs up to the scene root.
            for (Transform t = go.transform.parent; t != null && t.gameObject != UiRoot; t = t.parent)
            {
                path = t.gameObject.name + "/" + path;
            }
            return path;
        }

        // Scripts that take taps, presses or drops.
        private static bool IsClickable(GameObject go)
        {
            foreach (Component c in go.Components)
            {
                // An event listener counts only when a click or press handler is attached to it.
                // Any other script counts when it declares one of these messages. Destroyed
                // components never count.
                if (c is MonoBehaviour && !c.Destroyed && ((c as UIEventListener) != null
                    ? ((UIEventListener)c).onClick != null || ((UIEventListener)c).onPress != null
                    : new[] { "OnClick", "OnPress", "OnDrop", "OnDragStart", "OnDrag" }.Any(m => HasMessage(c.GetType(), m))))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool HasMessage(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                // Walking the bases one at a time finds private methods declared on a base class,
                // which GetMethod on the derived type does not return. The walk stops before
                // MonoBehaviour itself.
                if (t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
                {
                    return true;
                }
            }
            return false;
        }

        // The open screen view and its mode, its dialogs and panels, the visible clickable objects, labels
        // and sprites.
        private static string Screen()
        {
            StringBuilder text = new StringBuilder();
            // Any missing link, from the game manager to the view, prints "none".
            UiBaseScreenView view = UnityEngine.Object.FindObjectOfType<GameManager>()?.DisplayManager?.GetCurrentScreenView();
            text.AppendLine("screen: " + (view == null ? "none" : view.GetType().Name + (string.IsNullOrEmpty(view.ScreenMode) ? "" : " (" + view.ScreenMode + ")")));
            if (view != null)
            {
                foreach (UiBaseView dialog in view.OpenedDialogViews)
                {
                    text.AppendLine("dialog: " + dialog.GetType().Name);
                }
                foreach (UiBasePanelView panel in UnityEngine.Object.FindObjectsOfType<UiBasePanelView>())
                {
                    // A panel without a root is always listed.
                    if (panel.Root == null || panel.Root.activeInHierarchy)
                    {
                        text.AppendLine("panel: " + panel.GetType().Name);
                    }
                }
            }
            foreach (GameObject go in UiObjects())
            {
                if (IsClickable(go))
                {
                    text.AppendLine("button: " + PathOf(go));
                }
                foreach (UILabel label in go.Components.OfType<UILabel>())
                {
                    if (label.enabled && !string.IsNullOrEmpty(label.text))
                    {
                        text.AppendLine("label: " + PathOf(go) + " = " + label.text);
                    }
                }
                foreach (UISprite sprite in go.Components.OfType<UISprite>())
                {
                    if (sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName))
                    {
                        text.AppendLine("sprite: " + PathOf(go) + " = " + sprite.spriteName);
                    }
                }
            }
            return text.ToString();
        }

        // The world objects within a range of the view (15 m unless given; pooled ones too), the looping sounds heard,
        // and what the centre of the view hits.
        private static string See(float range)
        {
            StringBuilder text = new StringBuilder();
            Camera camera = Camera.main;
            if (camera == null)
            {
                return "no camera\n";
            }
            Vector3 eye = camera.transform.position;
            text.AppendLine("at " + Format(eye) + " looking " + Format(camera.transform.forward));
            foreach (GameObject go in GameObject.Live.ToArray())
            {
                if (go.activeInHierarchy && MadeByGame(go) && go != UiRoot && go.name != "Terrain")
                {
                    // The distance is measured to the object's pivot, not its nearest surface, so
                    // a large object can be left out even when it fills the view.
                    float distance = (go.transform.position - eye).magnitude;
                    if (distance <= range)
                    {
                        text.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0}: {1:0.0} m", go.name, distance));
                    }
                }
            }
            // Sounds are heard at any distance. Only looping, playing, audible sources count.
            string[] heard = GameObject.Live.Where(go => go.activeInHierarchy && go.Components.OfType<AudioSource>().Any(a => a.isPlaying && a.loop && a.volume > 0f))
                .Select(go => go.name).ToArray();
            text.AppendLine("hears: " + (heard.Length == 0 ? "nothing" : string.Join(", ", heard)));
            Ray ray = camera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
            // The ray stops at 100 m, whatever range was asked.
            text.AppendLine(Physics.Raycast(ray, out RaycastHit hit, 100f)
                ? string.Format(CultureInfo.InvariantCulture, "view hits: {0} at {1:0.0} m", PathOf(hit.collider.gameObject), hit.distance)
                : "view hits: nothing");
            return text.ToString();
        }

        // A root object, or one the game made and keeps under its managers or pools (not a part of another).
        private static bool MadeByGame(GameObject go)
        {
            // A child counts only when it is itself a clone and no ancestor is one. The parts
            // inside an instantiated prefab are left out, while the prefab's root is listed.
            if (go.transform.parent != null && !go.name.EndsWith("(Clone)"))
            {
                return false;
            }
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                if (t.gameObject.name.EndsWith("(Clone)"))
                {
                    return false;
                }
            }
            return true;
        }

        private static string Format(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", v.x, v.y, v.z);

        private sealed class HostException : Exception
        {
            public HostException(string message) : base(message)
            {
            }
        }

        // Counts the HTTP requests in flight (the runtime's own diagnostics of its HTTP client), until disposed.
        private sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>, IDisposable
        {
            private readonly List<IDisposable> _subscriptions = new List<IDisposable>();
            private int _inFlight;
            /// <summary>
            /// This stays zero until the first answer, so the 30 ms window is long past and does
            /// not hold up the first frames.
            /// </summary>
            private long _lastAnswer;

            public HttpWatch()
            {
                // Listeners that already exist are reported to OnNext as well as later ones,
                // possibly from other threads, hence the lock. OnNext may add a subscription
                // before this one is added.
                IDisposable all = DiagnosticListener.AllListeners.Subscribe(this);
                lock (_subscriptions)
                {
                    _subscriptions.Add(all);
                }
            }

            public void Dispose()
            {
                lock (_subscriptions)
                {
                    _subscriptions.ForEach(subscription => subscription.Dispose());
                    _subscriptions.Clear();
                }
            }

            // Until no request is out and the last answer had time to reach its callback (5 s at most).
            public void WaitForAnswers()
            {
                Stopwatch clock = Stopwatch.StartNew();
                // This sleep makes every frame last at least 1 ms, even when there is nothing to
                // wait for.
                Thread.Sleep(1);
                // Three things keep the wait going, all within 5 s: a request is out, the last
                // answer came less than 30 ms ago so its callback can still run, or thread-pool
                // work is queued (this last one only in the first 20 ms). With nothing out and the
                // pool empty, the wait is just the single 1 ms sleep.
                while (clock.ElapsedMilliseconds < 5000 && (Volatile.Read(ref _inFlight) > 0 || Environment.TickCount64 - Interlocked.Read(ref _lastAnswer) < 30
                    || (ThreadPool.PendingWorkItemCount > 0 && clock.ElapsedMilliseconds < 20)))
                {
                    Thread.Sleep(1);
                }
            }

            public void OnNext(DiagnosticListener listener)
            {
                // Only the HTTP client's listener is followed. Its events reach the second OnNext.
                if (listener.Name == "HttpHandlerDiagnosticListener")
                {
                    lock (_subscriptions)
                    {
                        _subscriptions.Add(listener.Subscribe(this));
                    }
                }
            }

            public void OnNext(KeyValuePair<string, object> value)
            {
                if (value.Key == "System.Net.Http.HttpRequestOut.Start")
                {
                    Interlocked.Increment(ref _inFlight);
                }
                else if (value.Key == "System.Net.Http.HttpRequestOut.Stop")
                {
                    // The answer's time is stored before the count drops. A waiter that reads no
                    // request in flight therefore also sees this answer's time and keeps waiting
                    // its 30 ms.
                    Interlocked.Exchange(ref _lastAnswer, Environment.TickCount64);
                    Interlocked.Decrement(ref _inFlight);
                }
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }
        }
    }
}

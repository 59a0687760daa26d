using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Assets.Scripts.AIBehaveRuntime;
using Assets.Scripts.GameScreen;
using garvoVo.Logic.PXW.AI;
using garvoVo.Logic.PXW.Controller;
using garvoVo.Logic.PXW.Model;
using ParticlePlayground;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// The game scene built out of blank placeholder objects, as the engine builds it when it loads the scene:
    /// every object is made under an inactive root, the inspector fields are wired, then the root is switched on,
    /// so that each Awake runs after the wiring. Prefabs sit under a second root that stays inactive.
    /// The world: the camera looks straight down on the board in front (boards move between "Enter", "In" and
    /// "Exit"), the piece circle lies to its left, the time track to its right. UI objects use screen pixels.
    /// </summary>
    public class PlaceholderScene
    {
        /// <summary>World position of the board in front ("Enter"); the camera is above it.</summary>
        public static readonly Vector3 BoardEnter = new Vector3(5f, 0f, 0f);

        /// <summary>Number of circle spots: more than the 33 pieces, the marker starts alone on the last one.</summary>
        public const int SpotCount = 36;

        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Lengths of the inspector arrays that the scripts read but do not size themselves.</summary>
        private static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>
        {
            { "PieceSpaces", 5 }, { "IncomeButtons", 9 }, { "miniPiecePoses", 3 }, { "Bonus7x7Transforms", 2 },
        };

        /// <summary>Inspector fields left empty in the scene (the scripts set them).</summary>
        private static readonly HashSet<string> LeftEmpty = new HashSet<string> { "ObjectToFollow", "ObjectCanvas" };

        /// <summary>Every component added while building, in order (the wiring goes through them).</summary>
        private readonly List<Component> added = new List<Component>();

        public GameObject Root;
        public GameObject PrefabRoot;
        public Camera Camera;
        public PXWMenuScreenManager Menu;
        internal MainGameScreenManager Screen;
        public PlayerBoardManager[] Boards = new PlayerBoardManager[2];
        public HUDPlayer[] Huds = new HUDPlayer[2];
        public PuzzleCircleManager Circle;
        public PrefabHolder Prefabs;
        public CenterTimelineManager Timeline;
        public NextPiecesManager NextPieces;
        public Player2DTokenDragHandler Token2D;
        public Timeline2DDropHandler Drop2D;
        public PlayerTokenDragHandler Token3D;
        public TimelineDropHandler Drop3D;
        public TutorialScreenManager Tutorial;
        public EndGameScreenManager EndScreen;
        public YesNoActionPanelManager YesNo;
        public GameChatManager Chat;
        public SmallProfileManager SmallProfile;
        public ParameterHolder Parameters;
        public AIHolder<IAIObject<IpxwAI>, IpxwAI> AI;
        public GameHolder<PXWGame, PXWPlayer, PXWStatistics> Games;

        /// <summary>The UI buttons, by the name of the method they call (with the HUD index for the HUD ones).</summary>
        public Dictionary<string, Button> Buttons = new Dictionary<string, Button>();

        /// <summary>Builds the scene and switches it on (the Awakes run; Start runs on the first frame).</summary>
        public static PlaceholderScene Build()
        {
            var scene = new PlaceholderScene();
            scene.Root = new GameObject("Scene");
            scene.Root.SetActive(false);
            scene.PrefabRoot = new GameObject("Prefabs");
            scene.PrefabRoot.SetActive(false);
            var root = scene.Root.transform;
            scene.BuildPieces();
            scene.BuildCore(root);
            scene.BuildWorld(root);
            scene.BuildCanvas(scene.Make<zfTransitionQueueManager>(root, "Canvas", typeof(Canvas)).transform);
            scene.FillEmptyFields();
            scene.Root.SetActive(true);
            return scene;
        }

        /// <summary>Clicks a UI button as the event system does.</summary>
        public void Click(string button)
        {
            this.Buttons[button].OnPointerClick(new PointerEventData());
        }

        /// <summary>The screen pixel of an object's position.</summary>
        public Vector3 ScreenPoint(Transform target)
        {
            return this.Camera.WorldToScreenPoint(target.position);
        }

        /// <summary>Drags as the event system does, moving the mouse along: OnBeginDrag at from, OnDrag past the
        /// drag threshold (both axes, towards to), OnDrag at to, then OnDrop on drop (if given) and OnEndDrag.</summary>
        public void Drag<T>(T handler, Vector3 from, Vector3 to, IDropHandler drop = null)
            where T : IBeginDragHandler, IDragHandler, IEndDragHandler
        {
            var data = new PointerEventData();
            float past = this.Parameters.DragTriggerDist + 1f;
            EngineHost.SetMousePosition(from);
            handler.OnBeginDrag(data);
            EngineHost.SetMousePosition(from + new Vector3(to.x < from.x ? -past : past, to.y < from.y ? -past : past, 0f));
            handler.OnDrag(data);
            EngineHost.SetMousePosition(to);
            handler.OnDrag(data);
            if (drop != null)
            {
                drop.OnDrop(data);
            }

            handler.OnEndDrag(data);
        }

        /// <summary>Steps frames until no tween, no timer and no screen message is left (at least one frame, at most
        /// maxFrames); true when the scene came to rest.</summary>
        public bool Settle(int maxFrames = 5000)
        {
            for (int frame = 0; frame < maxFrames; frame++)
            {
                EngineHost.Step();
                var messages = MessageManager.Instance;
                if (Count(Manager(typeof(Go)), "tweens") + Count(Manager(typeof(Run).Assembly.GetType("RunManager")), "runs")
                    + Count(messages, "displays") == 0 && messages.GetType().GetField("playing", Fields).GetValue(messages) == null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>The hidden manager object of a stand-in library (null if it has none yet).</summary>
        private static object Manager(Type type)
        {
            var manager = type.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null) as Object;
            return manager == null ? null : manager;
        }

        /// <summary>The number of items in a collection field of owner (0 without owner).</summary>
        private static int Count(object owner, string field)
        {
            return owner == null ? 0 : ((ICollection)owner.GetType().GetField(field, Fields).GetValue(owner)).Count;
        }

        /// <summary>Sets a field (also a private inspector field) declared by the target's class or a base class.</summary>
        private static void Set(object target, string field, object value)
        {
            var type = target.GetType();
            while (type.GetField(field, Fields) == null)
            {
                type = type.BaseType;
            }

            type.GetField(field, Fields).SetValue(target, value);
        }

        /// <summary>Adds a tweener state.</summary>
        private static void State(zfTransformTweener tweener, string name, Vector3 localPosition)
        {
            tweener.States.Add(new zfTransformTweener.State { Name = name, LocalPosition = localPosition });
        }

        /// <summary>A new child object of parent at a local position, with the given components.</summary>
        private GameObject Obj(Transform parent, string name, params Type[] components)
        {
            var gameObject = new GameObject(name);
            gameObject.transform.SetParent(parent, false);
            foreach (var type in components)
            {
                this.Add(gameObject, type);
            }

            return gameObject;
        }

        /// <summary>A new child object of parent holding a T (first) and the other given components.</summary>
        private T Make<T>(Transform parent, string name, params Type[] more) where T : Component
        {
            var gameObject = this.Obj(parent, name, typeof(T));
            foreach (var type in more)
            {
                this.Add(gameObject, type);
            }

            return gameObject.GetComponent<T>();
        }

        /// <summary>Adds a component and records it for the wiring.</summary>
        private Component Add(GameObject gameObject, Type type)
        {
            var component = gameObject.AddComponent(type);
            this.added.Add(component);
            return component;
        }

        /// <summary>Sets a local position and returns the Transform.</summary>
        private static Transform At(Component part, float x, float y, float z)
        {
            part.transform.localPosition = new Vector3(x, y, z);
            return part.transform;
        }

        /// <summary>Puts a Button on the object whose click calls action; it is listed under key.</summary>
        private GameObject Btn(GameObject on, string key, UnityAction action)
        {
            var button = (Button)this.Add(on, typeof(Button));
            button.onClick.AddListener(action);
            this.Buttons[key] = button;
            return on;
        }

        /// <summary>A panel object under parent holding one child button per (key, action); active or not.</summary>
        private GameObject Panel(Transform parent, string name, bool active, params (string Key, UnityAction Action)[] buttons)
        {
            var panel = this.Obj(parent, name);
            foreach (var button in buttons)
            {
                this.Btn(this.Obj(panel.transform, button.Key), button.Key, button.Action);
            }

            panel.SetActive(active);
            return panel;
        }

        /// <summary>The piece prefabs ("1".."33", "1000".."1004": handler, collider over the piece's bounding box
        /// from the logic's catalogue, drag and drop handlers, child 0 with a mesh), the HUD pieces ("N_HUD") and the
        /// other prefabs; the PrefabHolder.</summary>
        private void BuildPieces()
        {
            var root = this.PrefabRoot.transform;
            var pieces = new List<GameObject>();
            var hudPieces = new List<GameObject>();
            foreach (var piece in PieceController.CreateAllPieces(new List<int>()).Values)
            {
                int minX = 0, maxX = 0, maxY = 0;
                foreach (var cell in piece.ShapeCoordinates)
                {
                    minX = Math.Min(minX, cell.X);
                    maxX = Math.Max(maxX, cell.X);
                    maxY = Math.Max(maxY, cell.Y);
                }

                var prefab = this.Obj(root, piece.ID.ToString());
                this.Obj(prefab.transform, "Mesh", typeof(MeshFilter)).GetComponent<MeshFilter>().mesh = new Mesh
                {
                    uv = new[] { Vector2.zero, new Vector2(0.25f, 0f), new Vector2(0f, 0.125f), new Vector2(0.25f, 0.125f) },
                };
                var handler = (PieceHandler)this.Add(prefab, typeof(PieceHandler));
                handler.EffectTransforms = new[] { this.Obj(prefab.transform, "Effect") };
                handler.PriceTagXPlace = maxX + 1;
                var buttons = new GameObject[piece.ButtonGain];
                for (int i = 0; i < buttons.Length; i++)
                {
                    buttons[i] = this.Obj(prefab.transform, "Button" + i, typeof(Animator));
                }

                Set(handler, "buttons", buttons);
                var box = (BoxCollider)this.Add(prefab, typeof(BoxCollider));
                box.center = new Vector3((minX + maxX) / 2f, 0f, maxY / 2f);
                box.size = new Vector3(maxX - minX + 1, 0.2f, maxY + 1);
                this.Add(prefab, typeof(PuzzlePieceDragHandler));
                this.Add(prefab, typeof(PuzzlePieceDropHandler));
                pieces.Add(prefab);
                hudPieces.Add(this.Obj(root, piece.ID + "_HUD", typeof(RectTransform)));
            }

            this.Prefabs = this.Make<PrefabHolder>(this.Root.transform, "PrefabHolder");
            Set(this.Prefabs, "PuzzlePieces", pieces.ToArray());
            Set(this.Prefabs, "HUDPuzzlePieces", hudPieces.ToArray());
        }

        /// <summary>The singletons with no screen part.</summary>
        private void BuildCore(Transform root)
        {
            foreach (var type in new[]
            {
                typeof(MessageManager), typeof(OptionsManager), typeof(PXWAchievementsManager), typeof(AccountInformationHolder),
                typeof(ProfileRepo), typeof(ProfileManagerBase), typeof(OneSignalInit), typeof(PiggieBankManager),
            })
            {
                this.Obj(root, type.Name, type);
            }

            this.Games = this.Make<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>(root, "GameHolder");
            this.AI = this.Make<AIHolder<IAIObject<IpxwAI>, IpxwAI>>(root, "AIHolder");
            this.Parameters = this.Make<ParameterHolder>(root, "ParameterHolder");
            var sound = this.Make<SoundManager>(root, "SoundManager", typeof(AudioSource));
            var clips = new[] { "TilePutDown", "ReleaseTile", "ButtonCount", "Sewing", "ZoomOut", "ZoomIn", "LeatherPatch", "Move", "7x7Score" };
            sound.Clips = Array.ConvertAll(clips, clip => AudioClip.Create(clip, 4410, 1, 44100, false));
            this.Make<ReplayManager>(root, "ReplayManager").Controls = this.Obj(root, "ReplayControls");
        }

        /// <summary>The camera, the boards, the piece circle and the time track.</summary>
        private void BuildWorld(Transform root)
        {
            this.Camera = this.Make<Camera>(root, "Main Camera", typeof(zfTransformTweener));
            this.Camera.gameObject.tag = "MainCamera";
            At(this.Camera, BoardEnter.x, 30f, BoardEnter.z).localRotation = Quaternion.Euler(90f, 0f, 0f);
            for (int i = 0; i < 2; i++)
            {
                this.Boards[i] = this.Board(root, i);
            }

            this.Circle = this.Make<PuzzleCircleManager>(root, "PuzzleCircle", typeof(Circleplacer));
            At(this.Circle, -14f, 0f, 0f).GetComponent<Circleplacer>().Radius = 6f;
            for (int i = 0; i < SpotCount; i++)
            {
                var spot = this.Make<CircleSpot>(this.Circle.transform, "Spot" + i, typeof(CircleRotatorDragHandler));
                spot.PriceTagParent = this.Obj(spot.transform, "PriceTagParent").transform;
                spot.PieceSpotEffect = this.Obj(spot.transform, "PieceSpotEffect", typeof(PlaygroundParticlesC));
            }

            var prefabs = this.PrefabRoot.transform;
            this.Circle.TimeMarkerPrefab = this.Obj(prefabs, "TimeMarker");
            var priceTag = this.Obj(prefabs, "PriceTag", typeof(RectTransform), typeof(Follow3dObject), typeof(PriceTag));
            Set(priceTag.GetComponent<PriceTag>(), "follow3DObject", priceTag.GetComponent<Follow3dObject>());
            Set(this.Circle, "priceTagPrefab", priceTag);
            Set(this.Circle, "DarkBlocker", this.Btn(this.Obj(root, "DarkBlocker", typeof(MeshRenderer)), "BlockerClicked", () => this.Screen.BlockerClicked()));
            this.Circle.AdvanceAndEarnAnimator = this.Make<Animator>(root, "AdvanceAndEarn");

            this.Timeline = this.Make<CenterTimelineManager>(root, "CenterTimeline", typeof(zfTransformTweener), typeof(TimelineDropHandler), typeof(BoxCollider));
            At(this.Timeline, 22f, 0f, 0f);
            this.Drop3D = this.Timeline.GetComponent<TimelineDropHandler>();
            this.Timeline.GetComponent<BoxCollider>().size = new Vector3(6f, 0.2f, 9f);
            var space = this.Make<zfTransformTweener>(root, "Piece7X7Space");
            At(space, 14f, 0f, 8f);
            this.Timeline.Piece7X7Space = space.gameObject;
            this.Timeline.Piece7X7 = this.Obj(space.transform, "Piece7X7", typeof(InOutToggler));
            this.Token3D = this.Make<PlayerTokenDragHandler>(this.Timeline.transform, "Token3D", typeof(BoxCollider));
            At(this.Token3D, 0f, 0f, 6f);
            this.Token3D.DragTriggerDir = DragTriggerDir.Both;
        }

        /// <summary>A player board: tweener states, bonus and 7x7 places, plane points, the four manipulation buttons.</summary>
        private PlayerBoardManager Board(Transform root, int index)
        {
            var board = this.Make<PlayerBoardManager>(root, "Board" + index, typeof(zfTransformTweener));
            var tweener = board.GetComponent<zfTransformTweener>();
            var exit = BoardEnter + new Vector3(0f, 0f, 40f);
            State(tweener, "Enter", BoardEnter);
            State(tweener, "In", BoardEnter + new Vector3(0f, 4f, 0f));
            State(tweener, "Exit", exit);
            board.transform.localPosition = exit;
            board.bonusPiecePlace = At(this.Obj(board.transform, "BonusPiecePlace").transform, 7f, 0f, -3f);
            Set(board, "piece7x7Place", At(this.Obj(board.transform, "Piece7x7Place").transform, 7f, 0f, 3f));
            Set(board, "planePoints", new[]
            {
                At(this.Obj(board.transform, "PlanePoint0").transform, -4f, 0f, 4f),
                At(this.Obj(board.transform, "PlanePoint1").transform, 4f, 0f, 4f),
            });
            board.TurnLeftButton = this.ManipulationButton(board, ManipulationButtonType.Left, -3f);
            board.TurnRightButton = this.ManipulationButton(board, ManipulationButtonType.Right, -1f);
            board.FlipButton = this.ManipulationButton(board, ManipulationButtonType.Flip, 1f);
            board.PlaceButton = this.ManipulationButton(board, ManipulationButtonType.Place, 3f);
            return board;
        }

        /// <summary>A manipulation button below the board (tweener, collider, ManipulationButton of the type).</summary>
        private zfTransformTweener ManipulationButton(PlayerBoardManager board, ManipulationButtonType type, float x)
        {
            var button = this.Make<zfTransformTweener>(board.transform, type + "Button", typeof(BoxCollider), typeof(ManipulationButton));
            Set(button.GetComponent<ManipulationButton>(), "buttonType", type);
            At(button, x, 0f, -6f);
            return button;
        }

        /// <summary>The screen parts on the canvas, the game screen manager and the menu, with their buttons.</summary>
        private void BuildCanvas(Transform ui)
        {
            this.Screen = this.Make<MainGameScreenManager>(this.Root.transform, "GameScreen");
            var screen = this.Screen;
            Set(this.Circle, "priceTagParent", this.Make<PriceTagsManager>(ui, "PriceTags").transform);
            var top = this.Make<TopPanelManager>(ui, "TopPanel");
            top.MenuObjects = this.Obj(top.transform, "MenuObjects");
            top.InGameObjects = this.Panel(top.transform, "InGameObjects", false, ("ToggleMenu", () => screen.ToggleMenu()));
            var chatButton = this.Btn(this.Obj(top.InGameObjects.transform, "ToggleChat", typeof(Animator)), "ToggleChat", () => screen.ToggleChat());

            this.Chat = this.Make<GameChatManager>(ui, "Chat");
            this.Chat.AvailableCharMessageImage = this.Make<Image>(chatButton.transform, "AvailableChatMessage");
            this.Chat.ChatButton = chatButton;
            this.Chat.LinePrefab = this.Obj(this.PrefabRoot.transform, "ChatLine", typeof(Text));
            this.Chat.SeatColors = new[] { new Color(0.9f, 0.3f, 0.2f, 1f), new Color(0.2f, 0.4f, 0.9f, 1f) };

            screen.PlayerBoardManagers = this.Boards;
            Set(screen, "playerHuds", this.Huds);
            Set(screen, "ChatButton", chatButton);
            Set(screen, "AvailableChatMessageImage", this.Chat.AvailableCharMessageImage.gameObject);
            Set(screen, "PlaceEffect", this.Obj(this.PrefabRoot.transform, "PlaceEffect", typeof(PlaygroundParticlesC)));
            var menu = this.Panel(screen.transform, "Menu", true, ("SurrenderClicked", () => screen.SurrenderClicked()),
                ("ToMainMenuClicked", () => screen.ToMainMenuClicked()), ("ToRunningGamesClicked", () => screen.ToRunningGamesClicked()));
            Set(screen, "Menu", this.Add(menu, typeof(zfUGUITweener)));

            for (int i = 0; i < 2; i++)
            {
                int index = i;
                var hud = this.Make<HUDPlayer>(ui, "HUD" + i);
                At(hud, i * 1500f + 200f, 1000f, 0f);
                hud.SeatColors = this.Chat.SeatColors;
                hud.Minimap = this.Make<MinimapController>(hud.transform, "Minimap");
                this.Obj(hud.Minimap.transform, "MinimapPieces");
                this.Btn(hud.gameObject, "PlayerMapClicked" + i, () => screen.PlayerMapClicked(index));
                this.Btn(this.Obj(hud.transform, "Profile"), "SmallProfileClicked" + i, () => screen.SmallProfileClicked(index));
                this.Huds[i] = hud;
            }

            this.Make<ButtonMover>(ui, "ButtonMover").TokenPrefab = this.Obj(this.PrefabRoot.transform, "ButtonToken");
            var priceTag = this.Make<CurrentPriceTagManager>(ui, "CurrentPriceTag", typeof(zfTransformTweener));
            State(priceTag.GetComponent<zfTransformTweener>(), "Enter", new Vector3(960f, 900f, 0f));
            this.NextPieces = this.Make<NextPiecesManager>(ui, "NextPieces", typeof(zfUGUITweener));
            this.Btn(this.NextPieces.gameObject, "ToggleShown", () => this.NextPieces.ToggleShown());

            // The 2D time token moves in screen pixels from From to To, where the track takes its drop.
            var advance = this.Make<AdvanceInteractionManager>(ui, "AdvanceInteraction", typeof(zfTransformTweener));
            this.Token2D = this.Make<Player2DTokenDragHandler>(advance.transform, "Token2D", typeof(CanvasGroup));
            this.Token2D.FromTransform = At(this.Obj(advance.transform, "TokenFrom").transform, 100f, 100f, 0f);
            this.Token2D.ToTransform = At(this.Obj(advance.transform, "TokenTo").transform, 500f, 100f, 0f);
            this.Token2D.DragTriggerDir = DragTriggerDir.Horizontal;
            Set(this.Token2D, "YDisplacement", 40f);
            At(this.Token2D, 100f, 100f, 0f);
            this.Drop2D = this.Make<Timeline2DDropHandler>(advance.transform, "Timeline2D");
            At(this.Drop2D, 500f, 100f, 0f);

            this.Tutorial = this.Make<TutorialScreenManager>(ui, "Tutorial");
            this.Tutorial.Explanations = Array.ConvertAll(new[] { "Points", "Button", "Holes", "NextPieces", "Income", "Bonus", "Menu" },
                name => this.Panel(this.Tutorial.transform, name, false));
            this.Tutorial.NextButton = this.Btn(this.Obj(this.Tutorial.transform, "NextButton"), "NextClicked", () => this.Tutorial.NextClicked());

            this.EndScreen = this.Make<EndGameScreenManager>(ui, "EndScreen");
            this.EndScreen.Panel = this.Panel(this.EndScreen.transform, "Panel", false, ("BackToMenuClicked", () => this.EndScreen.BackToMenuClicked()));
            this.YesNo = this.Make<YesNoActionPanelManager>(ui, "YesNo");
            this.YesNo.Panel = this.Panel(this.YesNo.transform, "Panel", false, ("YesClicked", () => this.YesNo.YesClicked()), ("NoClicked", () => this.YesNo.NoClicked()));
            var profile = this.SmallProfile = this.Make<SmallProfileManager>(ui, "SmallProfile");
            profile.Panel = this.Panel(profile.transform, "Panel", false, ("Close", () => profile.Close()));
            profile.FriendButton = this.Btn(this.Obj(profile.Panel.transform, "FriendButton"), "AskFriendClicked", () => profile.AskFriendClicked());
            profile.AcceptRejectFriendButtons = this.Panel(profile.Panel.transform, "AcceptReject", false,
                ("AcceptFriendClicked", () => profile.AcceptFriendClicked()), ("RejectFriendClicked", () => profile.RejectFriendClicked()));

            var start = this.Menu = this.Make<PXWMenuScreenManager>(ui, "Menu");
            start.MainMenuPanel = this.Panel(start.transform, "MainMenu", false, ("AIGameClicked", () => start.AIGameClicked()),
                ("TwoPlayerGameClicked", () => start.TwoPlayerGameClicked()), ("TutorialClicked", () => start.TutorialClicked()),
                ("RunningClicked", () => start.RunningClicked()), ("OnlineGameClicked", () => start.OnlineGameClicked()),
                ("OnlineGamesClicked", () => start.OnlineGamesClicked()));
            start.RunningGamesPanel = this.Panel(start.transform, "RunningGames", false, ("FullyLoaded", () => start.FullyLoaded(true)));
            start.RunningGameEntryPrefab = this.Obj(this.PrefabRoot.transform, "RunningGameEntry", typeof(Button), typeof(Text));
        }

        /// <summary>
        /// Fills each empty inspector field of the client's scripts that holds a GameObject, a Transform or a
        /// component with a new placeholder child named after the field, and each empty element of such an array
        /// (plain objects start switched off, like the panels the scripts show). New components are filled in turn.
        /// </summary>
        private void FillEmptyFields()
        {
            var client = typeof(MessageManager).Assembly;
            for (int i = 0; i < this.added.Count; i++)
            {
                var component = this.added[i];
                for (var type = component.GetType(); type.Assembly == client; type = type.BaseType)
                {
                    foreach (var field in type.GetFields(Fields))
                    {
                        if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsInitOnly
                            && !field.IsDefined(typeof(HideInInspector), false) && !LeftEmpty.Contains(field.Name))
                        {
                            field.SetValue(component, this.Fill(component.transform, field.Name, field.FieldType, field.GetValue(component)));
                        }
                    }
                }
            }
        }

        /// <summary>The value for an inspector field: a new placeholder when it is an empty part of the scene.</summary>
        private object Fill(Transform parent, string name, Type type, object value)
        {
            var element = type.GetElementType();
            if (type.IsArray && type.GetArrayRank() == 1 && IsPart(element))
            {
                int length;
                var array = (Array)value ?? Array.CreateInstance(element, ArrayLengths.TryGetValue(name, out length) ? length : 0);
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(this.Fill(parent, name + i, element, array.GetValue(i)), i);
                }

                return array;
            }

            if (!IsPart(type) || value as Object != null)
            {
                return value;
            }

            var placeholder = this.Obj(parent, name);
            if (type == typeof(GameObject))
            {
                placeholder.SetActive(false);
                return placeholder;
            }

            return type == typeof(Transform) ? placeholder.transform : this.Add(placeholder, type);
        }

        /// <summary>Whether values of the type are scene parts (objects or components).</summary>
        private static bool IsPart(Type type)
        {
            return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
        }
    }
}

// The engine's plain stand-in (not Unity's code): Host, the engine's side that the example and the tests drive:
// the frame loop, scenes and level loads, messages, input, the remote network peer and the screen print.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<GameObject> firstStates = new List<GameObject>();
        internal static int levelToLoad = -1;

        /// <summary>The build list of level names.</summary>
        public static string[] Levels = new string[0];
        /// <summary>Builds the objects of the named level when it loads.</summary>
        public static Action<string> SceneBuilder;
        /// <summary>The keys held down.</summary>
        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        public static bool QuitAsked;
        public static int Vibrations;

        /// <summary>One control that OnGUI drew: its kind, place, text or texture name, and the turn of GUI.matrix.</summary>
        public class Drawn
        {
            public string kind, text;
            public Rect rect;
            public float angle;

            public override string ToString()
            {
                string s = string.Format(CultureInfo.InvariantCulture, "{0} [{1:0.#},{2:0.#} {3:0.#}x{4:0.#}] {5}",
                    kind, rect.x, rect.y, rect.width, rect.height, text);
                return angle != 0 ? s + string.Format(CultureInfo.InvariantCulture, " (turned {0:0.#})", angle) : s;
            }
        }

        /// <summary>What the last OnGUI pass drew.</summary>
        public static IReadOnlyList<Drawn> Drawing { get { return GUI.drawn; } }

        /// <summary>Empties the scene and the engine's state: settings (or, with savedSettings, those last saved),
        /// input, time, network.</summary>
        public static void Reset(bool savedSettings = false)
        {
            objects.Clear();
            toDestroy.Clear();
            firstStates.Clear();
            levelToLoad = -1;
            Keys.Clear();
            PlayerPrefs.values.Clear();
            if (savedSettings) PlayerPrefs.Load();
            Time.timeScale = 1;
            Input.acceleration = Vector3.zero;
            Input.touches = new Touch[0];
            GUI.click = null;
            GUI.typed = null;
            GUI.drawn.Clear();
            Network.Disconnect();
            Network.pings.Clear();
            Physics.Reset();
            QuitAsked = false;
            Vibrations = 0;
        }

        /// <summary>A GameObject outside the scene, to clone from.</summary>
        public static GameObject Prefab(string name) { return new GameObject(name, true); }

        public static void Frame()
        {
            const float step = 0.02f;
            Time.deltaTime = step * Time.timeScale;
            StartAll();
            foreach (GameObject copy in firstStates) Deliver(copy, copy);
            firstStates.Clear();
            if (Time.timeScale > 0)
            {
                SendAll("FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            SendAll("Update");
            SendAll("LateUpdate");
            GUI.BeginPass();
            SendAll("OnGUI");
            GUI.click = null;
            // Sound ignores the time scale; animations follow it.
            foreach (AudioSource source in Active<AudioSource>().ToList()) source.Advance(step);
            foreach (Animation animation in Active<Animation>().ToList()) animation.Advance(Time.deltaTime);
            foreach (Object o in toDestroy) MarkDestroyed(o);
            toDestroy.Clear();
            objects.RemoveAll(g => g.destroyed);
            if (levelToLoad >= 0) Load();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        /// <summary>Queues a click at GUI coordinates (y from the top) for the next OnGUI pass.</summary>
        public static void Click(float x, float y) { GUI.click = new Vector2(x, y); }

        /// <summary>Types into the focused text field; '\b' removes a character.</summary>
        public static void Type(string text) { GUI.typed = (GUI.typed ?? "") + text; }

        /// <summary>Clicks the named 3D object.</summary>
        public static void Pick(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go != null) go.SendMessage("OnMouseDown");
        }

        /// <summary>The server that Network.Connect waits on accepts or refuses.</summary>
        public static void AnswerConnect(bool accept)
        {
            if (Network.peerType != NetworkPeerType.Connecting) return;
            if (accept)
            {
                Network.peerType = NetworkPeerType.Client;
                Network.playerId = 1;
                Network.peers.Add(new NetworkPlayer { id = 0, address = Network.connectingTo.Split(':')[0] });
                SendAll("OnConnectedToServer");
            }
            else
            {
                Network.peerType = NetworkPeerType.Disconnected;
                SendAll("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
            }
        }

        /// <summary>A client joins this server.</summary>
        public static void JoinClient(string address, int ping)
        {
            if (!Network.isServer) return;
            NetworkPlayer p = new NetworkPlayer { id = Network.peers.Count + 1, address = address };
            Network.peers.Add(p);
            Network.pings[p.id] = ping;
            SendAll("OnPlayerConnected", p);
        }

        /// <summary>A remote player's copy of a networked object: its views are not this player's. Once it has
        /// started, the owner's first state arrives: the pose it appeared at.</summary>
        public static GameObject RemoteInstantiate(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            GameObject copy = (GameObject)Object.Instantiate(prefab, position, rotation);
            foreach (NetworkView view in copy.components.OfType<NetworkView>()) view.isMine = false;
            firstStates.Add(copy);
            return copy;
        }

        /// <summary>One state update: the sender's scripts write a BitStream, the receiver's read it.</summary>
        public static void SendState(NetworkView from, NetworkView to) { Deliver(from.gameObject, to.gameObject); }

        static void Deliver(GameObject from, GameObject to)
        {
            BitStream stream = new BitStream { isWriting = true };
            Send(from, "OnSerializeNetworkView", stream, new NetworkMessageInfo());
            stream.isWriting = false;
            Send(to, "OnSerializeNetworkView", stream, new NetworkMessageInfo());
        }

        /// <summary>The remote server's RPC reaches this client: the named [RPC] method runs on each object with a
        /// NetworkView.</summary>
        public static void ServerRPC(string name)
        {
            if (!Network.isClient) return;
            foreach (NetworkView view in Active<NetworkView>().ToList()) Send(view.gameObject, name);
        }

        /// <summary>The screen: the level, what OnGUI drew, the GUITexts shown and the clips playing.</summary>
        public static string Print()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("== " + Application.loadedLevelName + (Time.timeScale != 1 ? " (time x" + Time.timeScale.ToString(CultureInfo.InvariantCulture) + ")" : ""));
            foreach (Drawn d in GUI.drawn) sb.AppendLine(d.ToString());
            foreach (GUIText t in Active<GUIText>()) sb.AppendLine("GUIText \"" + t.text + "\"");
            string[] playing = Active<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).ToArray();
            if (playing.Length > 0) sb.AppendLine("Playing: " + string.Join(", ", playing));
            return sb.ToString();
        }

        internal static bool InScene(GameObject g)
        {
            Transform t = g.transform;
            while (t.parent != null) t = t.parent;
            return !g.destroyed && !t.gameObject.prefab;
        }

        internal static List<GameObject> Scene() { return objects.Where(InScene).ToList(); }

        /// <summary>The components of type T on active objects of the scene; behaviours only when enabled.</summary>
        internal static IEnumerable<T> Active<T>() where T : Component
        {
            return Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>())
                .Where(c => !c.destroyed && !(c is Behaviour b && !b.enabled));
        }

        internal static void Destroy(Object obj) { toDestroy.Add(obj); }

        static void MarkDestroyed(Object o)
        {
            o.destroyed = true;
            if (o is Component c) { c.gameObject.components.Remove(c); return; }
            GameObject g = (GameObject)o;
            foreach (Transform child in g.transform.children.ToList()) MarkDestroyed(child.gameObject);
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
        }

        static void Load()
        {
            int index = levelToLoad;
            levelToLoad = -1;
            foreach (GameObject g in Scene()) g.destroyed = true;
            objects.Clear();
            Physics.Reset();
            Application.loadedLevelName = Levels[index];
            if (SceneBuilder != null) SceneBuilder(Levels[index]);
        }

        static void StartAll()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour b in Active<MonoBehaviour>().ToList())
                {
                    if (b.started || !b.gameObject.activeInHierarchy || !InScene(b.gameObject)) continue;
                    b.started = true;
                    any = true;
                    Invoke(b, "Start", new object[0]);
                }
            }
        }

        /// <summary>Calls the named method, at any access level, on every started, enabled behaviour of the active scene.</summary>
        internal static void SendAll(string name, params object[] args)
        {
            foreach (MonoBehaviour b in Active<MonoBehaviour>().ToList())
                if (b.started && !b.IsGone && b.enabled && b.gameObject.activeInHierarchy) Invoke(b, name, args);
        }

        /// <summary>Calls the named method on every enabled behaviour of one active object.</summary>
        internal static void Send(GameObject go, string name, params object[] args)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed && b.enabled) Invoke(b, name, args);
        }

        static void Invoke(MonoBehaviour b, string name, object[] args)
        {
            if (!methods.TryGetValue((b.GetType(), name), out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(x => x.Name == name);
                methods[(b.GetType(), name)] = m;
            }
            int count = m == null ? -1 : m.GetParameters().Length;
            if (count < 0 || count > args.Length) return;
            try { m.Invoke(b, args.Take(count).ToArray()); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = CloneTree(source, null, map);
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object own)) f.SetValue(c, own);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component k = c.Copy();
                k.gameObject = copy;
                if (k is MonoBehaviour mb) mb.started = false;
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }
    }
}

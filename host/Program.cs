// The example that does Unity's part: starts the server stand-in, opens "Loading", steps frames and forwards typed input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        var server = new Server.GameServer();
        server.Verbose = true;
        // A GAME_SERVER_URL already set joins that server (a second device); the server also plays the push service.
        string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        if (string.IsNullOrEmpty(url))
        {
            url = server.Start();
        }
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", url.TrimEnd('/'));
        Environment.SetEnvironmentVariable("PUSH_SERVICE_URL", url.TrimEnd('/') + "/push");
        Console.WriteLine("[host] server stand-in at " + url);

        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.Add("quit");
        }) { IsBackground = true }.Start();

        Assembly.Load("Game");
        Engine.Start("Loading");
        var clock = Stopwatch.StartNew();
        long frames = 0;
        while (true)
        {
            if (lines.TryTake(out string line))
            {
                string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (w.Length > 0 && w[0] == "quit")
                {
                    break;
                }
                try
                {
                    Run(w);
                }
                catch (Exception e)
                {
                    Console.WriteLine("[host] " + (e is TargetInvocationException ? e.InnerException : e));
                }
                clock.Restart();
                frames = 0;
            }
            Engine.Step();
            frames++;
            int ahead = (int)(frames * 1000 / 30 - clock.ElapsedMilliseconds);
            if (ahead > 0)
            {
                Thread.Sleep(ahead);
            }
        }
        server.Stop();
    }

    static void Run(string[] w)
    {
        if (w.Length == 0)
        {
            return;
        }
        switch (w[0])
        {
            case "wait":
                Engine.RunSeconds(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture));
                Console.WriteLine("[host] game time " + Time.time.ToString("0.0") + " s, scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                break;
            case "key":
                // a key the game does not name (e.g. Space) still counts as "any key"
                Input.PressKey(Enum.TryParse(w[1], true, out KeyCode key) ? key : KeyCode.None);
                break;
            case "tap":
                Tap(w[1], w.Skip(2).ToArray());
                break;
            case "drag":
                Drag(int.Parse(w[1]), int.Parse(w[2]), int.Parse(w[3]));
                break;
            case "rival" when w.Length > 1 && w[1] == "coin":
                RivalFlipsCoin(w.Skip(2).ToArray());
                break;
            case "rival":
                Rival(w.Skip(1).Select(int.Parse).ToArray());
                break;
            default:
                Console.WriteLine("[host] commands: tap Class.Method [args] | tap BUTTON | drag SLOT ROW COLUMN | rival [CARD LEVEL ROW COLUMN] | rival coin TURN RULE [DATA] | key NAME | wait SECONDS | quit");
                break;
        }
    }

    // Calls a public method on the live component of that class (or a static one), as a button would.
    static void Tap(string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        if (dot < 0)
        {
            Click(target);
            return;
        }
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == typeName || t.FullName == typeName);
        if (type == null)
        {
            Console.WriteLine("[host] no class " + typeName);
            return;
        }
        MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
        if (method == null)
        {
            Console.WriteLine("[host] no public " + methodName + " with " + args.Length + " arguments on " + typeName);
            return;
        }
        object instance = null;
        if (!method.IsStatic)
        {
            instance = typeof(UnityEngine.Object).IsAssignableFrom(type) ? UnityEngine.Object.FindObjectOfType(type) : Singleton(type);
            if (instance == null)
            {
                Console.WriteLine("[host] no live " + typeName);
                return;
            }
        }
        ParameterInfo[] ps = method.GetParameters();
        object[] values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            Type pt = ps[i].ParameterType;
            values[i] = pt.IsEnum ? Enum.Parse(pt, args[i], true) : Convert.ChangeType(args[i], pt, System.Globalization.CultureInfo.InvariantCulture);
        }
        object result = method.Invoke(instance, values);
        if (result is System.Collections.IEnumerator && instance is MonoBehaviour)
        {
            ((MonoBehaviour)instance).StartCoroutine((System.Collections.IEnumerator)result);
        }
        Console.WriteLine("[host] " + target + " done" + (method.ReturnType == typeof(void) ? "" : " -> " + result));
    }

    // A finger drags the hand card of that slot onto the board cell: the card is picked up, the cell
    // under the finger is selected (the raycast's part), and the card is let go there.
    static void Drag(int slot, int row, int column)
    {
        IngameCardController card = UnityEngine.Object.FindObjectOfType<HandManager>().cards[slot];
        Cell cell = BoardManager.instance.GetCell(row, column);
        PlayerToken before = cell.getPlayerToken();
        card.BeginDrag();
        BoardManager.instance.SetSelectedCell(cell, card.card.getCardData());
        card.PointerUp();
        Console.WriteLine("[host] drag " + slot + " to " + row + "," + column + (cell.getPlayerToken() != before ? ": played " + Token(cell) : ": refused"));
    }

    // The button of that name is clicked: the event system selects it and its onClick runs.
    static void Click(string name)
    {
        GameObject go = GameObject.Find(name);
        UnityEngine.UI.Button button = go == null ? null : go.GetComponent<UnityEngine.UI.Button>();
        if (button == null || !button.interactable)
        {
            Console.WriteLine("[host] no live button " + name);
            return;
        }
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(go);
        button.onClick.Invoke();
        Console.WriteLine("[host] " + name + " clicked");
    }

    // Without arguments a rival joins the room this device waits in; with them the rival plays that
    // card at that level on a cell, sent as the game sends its own play (the catalogue record and "nivel").
    static void Rival(int[] a)
    {
        if (a.Length == 0)
        {
            Console.WriteLine("[host] rival " + (PhotonNetwork.RivalJoins() ? "joins the room" : "cannot join: no room waiting"));
            return;
        }
        SimpleJSON.JSONNode data = SimpleJSON.JSON.Parse(CardRepository.Instance.cards[a[0]].rawData.ToString());
        data["nivel"] = a[1].ToString();
        data["skill"] = "0";
        var play = new ExitGames.Client.Photon.Hashtable();
        play[(byte)1] = a[0];
        play[(byte)2] = a[2];
        play[(byte)3] = a[3];
        play[(byte)4] = data.ToString();
        if (!RivalSends(NetworkManager.EvTileClick, play))
        {
            return;
        }
        Cell cell = BoardManager.instance.GetCell(a[2], a[3]);
        Console.WriteLine("[host] rival plays " + a[0] + " to " + a[2] + "," + a[3] + ": " + Token(cell) + ", score " + GameManager.instance.userPlayer.score + "-" + GameManager.instance.remotePlayer.score);
    }

    // The room's owner flips the coin, sent as GameManager.CheckWhoStart sends it: who starts on the owner's
    // side (-1 this device, which joined; 1 the owner), the rule and its data (for bonus cells "row,column,bonus,tribe;...").
    static void RivalFlipsCoin(string[] a)
    {
        var coin = new ExitGames.Client.Photon.Hashtable();
        coin[(byte)1] = int.Parse(a[0]);
        coin[(byte)2] = int.Parse(a[1]);
        coin[(byte)3] = a.Length > 2 ? a[2] : string.Empty;
        if (!RivalSends(NetworkManager.EvFlipCoin, coin))
        {
            return;
        }
        Console.WriteLine("[host] rival flips the coin: turn " + GameManager.turn + ", bonus cells " + BoardManager.instance.celdasReglasEspeciales.GetBonusCellInfo());
    }

    // The rival's event reaches this device and is handled; without a rival in a room it is said and dropped.
    static bool RivalSends(byte eventCode, object content)
    {
        if (!PhotonNetwork.RaiseEventAsRival(eventCode, content))
        {
            Console.WriteLine("[host] no rival in a room");
            return false;
        }
        Engine.Step();
        return true;
    }

    // The token on a cell: its card, owner and sides (top, right, bottom, left) with the cell's bonus.
    static string Token(Cell cell)
    {
        PlayerToken t = cell.getPlayerToken();
        return t == null ? "empty" : t.getData().Id + (t.owner == GameManager.instance.userPlayer ? " (user) " : " (rival) ")
            + t.getTopAttack() + "/" + t.getRightAttack() + "/" + t.getBottomAttack() + "/" + t.getLeftAttack();
    }

    // A plain class's single instance: its static instance/Instance member or GetInstance().
    static object Singleton(Type type)
    {
        const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
        MemberInfo m = (MemberInfo)type.GetField("instance", flags) ?? (MemberInfo)type.GetProperty("Instance", flags) ?? type.GetMethod("GetInstance", flags, Type.EmptyTypes);
        return m is FieldInfo ? ((FieldInfo)m).GetValue(null) : m is PropertyInfo ? ((PropertyInfo)m).GetValue(null) : m is MethodInfo ? ((MethodInfo)m).Invoke(null, null) : null;
    }
}

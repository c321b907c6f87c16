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
        string url = server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", url.TrimEnd('/'));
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
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                break;
            case "tap":
                Tap(w[1], w.Skip(2).ToArray());
                break;
            default:
                Console.WriteLine("[host] commands: tap Class.Method [args] | key NAME | wait SECONDS | quit");
                break;
        }
    }

    // Calls a public method on the live component of that class (or a static one), as a button would.
    static void Tap(string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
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
            instance = UnityEngine.Object.FindObjectOfType(type);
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
}

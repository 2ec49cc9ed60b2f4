using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

namespace Tests
{
    /// <summary>
    /// One run of the game through the host's own Session, in an assembly context of its own so
    /// that every run starts with fresh statics, as a new process would.
    /// </summary>
    public sealed class GameRun
    {
        static readonly string[] Own = { "Host", "Game", "Stubs" };
        readonly Context context = new Context();
        readonly object session;
        readonly MethodInfo run;
        public readonly string Data;

        /// <summary>A run posts its logs to the log server stand-in in its data folder, unless the arguments name one: no lookups of the studio's host.</summary>
        public GameRun(string data = null, params string[] args) : this(true, data, args) { }

        /// <summary>A run whose logs go to the studio's host, as the game's own URLs say.</summary>
        public static GameRun Offline(string data, params string[] args) { return new GameRun(false, data, args); }

        GameRun(bool logServer, string data, string[] args)
        {
            Data = data ?? NewData();
            if (logServer && !args.Contains("--log-server")) args = args.Concat(new[] { "--log-server", Path.Combine(Data, "log-server.txt") }).ToArray();
            var host = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
            var type = host.GetType("Host.Session");
            session = Activator.CreateInstance(type, new object[] { args.Concat(new[] { "--data", Data }).ToArray() });
            run = type.GetMethod("Run");
            Screen = (string)type.GetMethod("Output").Invoke(session, null);
        }

        public string Screen;

        /// <summary>A data folder whose save holds one active player, Ann, with these JSON fields (' for ").</summary>
        public static string Save(string fields, string extra = "", string data = null)
        {
            data = data ?? NewData();
            System.IO.File.WriteAllText(Path.Combine(data, "save.sav"), ("{'playerList':[{'Name':'Ann'," + fields + "}],'ActivePlayerIndex':0" + extra + "}").Replace('\'', '"'));
            return data;
        }

        public static string NewData()
        {
            var dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Runs the commands and returns what they printed.</summary>
        public string Do(params string[] commands)
        {
            Screen = string.Concat(commands.Select(c => (string)run.Invoke(session, new object[] { c })));
            return Screen;
        }

        public string Look() { return Do("look"); }

        public bool Ended { get { return (bool)session.GetType().GetField("Ended").GetValue(session); } }

        /// <summary>A static member of the game's or the stand-ins' types, as this run sees it.</summary>
        public object Static(string type, string member)
        {
            var t = context.Assemblies.Select(a => a.GetType(type)).First(x => x != null);
            var f = t.GetField(member, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return f != null ? f.GetValue(null) : t.GetProperty(member, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
        }

        public object Call(string type, string method, params object[] args)
        {
            var t = context.Assemblies.Select(a => a.GetType(type)).First(x => x != null);
            return t.GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args);
        }

        public string File(string name) { var p = Path.Combine(Data, name); return System.IO.File.Exists(p) ? System.IO.File.ReadAllText(p) : ""; }

        sealed class Context : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name)
            {
                return Own.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
            }
        }
    }
}

// Stand-in for the host audio editor: its part in running a script.
//   ForgeStandIn <script assembly> [argument string] [audio files...]
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using SoundForge;

namespace ForgeStandIn
{
    public class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: ForgeStandIn <script assembly> [argument string] [audio files...]");
                return 2;
            }
            StandInApp app = new StandInApp();
            for (int i = 2; i < args.Length; i++)
                app.OpenFile(args[i], false, false);

            // as the editor's installer would
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\BELRINOR\Shared Information"))
                key.SetValue("HelpFolder", AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);

            RunScript(app, args[0], (args.Length > 1) ? args[1] : "");
            return 0;
        }

        // Hands the script what it reads of its host, then calls its entry point.
        public static void RunScript(StandInApp app, string scriptPath, string argString)
        {
            Script.Application = app;
            Script.Forge = new StandInForge(app);
            Script.Args = new ScriptArgs(argString);
            Script.Directory = Path.GetDirectoryName(Path.GetFullPath(scriptPath));

            // the script's own dependencies are found beside it
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string dependency = Path.Combine(Script.Directory, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(dependency) ? Assembly.LoadFrom(dependency) : null;
            };
            Assembly script = Assembly.LoadFrom(scriptPath);
            object entry = Activator.CreateInstance(script.GetType("EntryPoint"));
            entry.GetType().GetMethod("FromSoundForge").Invoke(entry, new object[] { app });
        }
    }
}

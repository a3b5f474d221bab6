using System;
using System.Collections;

namespace SoundForge
{
	/// <summary>
	/// What the host hands the running script: filled by the host before it calls the script's
	/// entry point.
	/// </summary>
	public class Script
	{
		public static IScriptableApp Application;
		public static IScriptableSoundForge Forge;
		public static ScriptArgs Args = new ScriptArgs("");
		// the running script's folder
		public static string Directory = "";
	}

	/// <summary>
	/// The script's argument string: items separated by '&amp;', each "name" or "name=value",
	/// for example "Job=night.bj&amp;CurrentFile". Names are not case-sensitive.
	/// </summary>
	public class ScriptArgs
	{
		private Hashtable args = new Hashtable(StringComparer.OrdinalIgnoreCase);

		public ScriptArgs(string argString)
		{
			foreach (string item in (argString ?? "").Split('&'))
			{
				if (item.Trim() == "")
					continue;
				int eq = item.IndexOf('=');
				if (eq < 0)
					args[item.Trim()] = "";
				else
					args[item.Substring(0, eq).Trim()] = item.Substring(eq + 1);
			}
		}

		// the value given, "" for a bare name, null when the name was not given
		public string ValueOf(string name)
		{
			return (string)args[name];
		}

		// true when the name was given bare or as true
		public bool AsBool(string name)
		{
			string v = ValueOf(name);
			return null != v && (v == "" || string.Compare(v, "true", true) == 0);
		}
	}
}

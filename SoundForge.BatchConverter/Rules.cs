using System;
using System.IO;

namespace SoundForge.BatchConverter
{
	/// <summary>
	/// File type and template rules for the batch converter.
	/// </summary>
	public class Rules
	{

		private string effectsIgnore;
		private string extInclude;
		private string extExclude;
		private string extIncludeInstrument;
		private static string same = new ResourceMgr().GetString("bc.Rules.SameAsSource");
		private string rendNoCustom;

		public string EffectsIgnore
		{
			get{return effectsIgnore;}
		}
		public string ExtInclude 
		{ 
			get{return extInclude;} 
		}

		public string ExtIncludeInstrument
		{
			get{return extIncludeInstrument;}
		}

		public string RendNoCustom 
		{ 
			get{return rendNoCustom;} 
		}

		public bool IsValidFileExtension(string filename)
		{
			filename = filename.ToLower();
			// Whole match against the lowercase pattern list, so ".mp3" matches "*.mp3" and no
			// extension or a part of one ("", ".mp") matches nothing. Lowercasing first makes the
			// check case-insensitive.
			int i = Array.IndexOf(extInclude.Split(';'), "*" + Path.GetExtension(filename));
			return (i >= 0);
		}

		public bool IsValidInstrumentExtension(string filename)
		{
			filename = filename.ToLower();
			int i = Array.IndexOf(extIncludeInstrument.Split(';'), "*" + Path.GetExtension(filename));
			return (i >= 0);
		}

		public bool NoCustomTemplate(string extIn)
		{
			string ext = extIn.ToLower();
			// Substring match of the lowercased extension against "vox;ivc;au;dig".
			int i = rendNoCustom.IndexOf(ext);
			return (i >= 0);
		}

		public string ExtExclude 
		{ 
			get{return extExclude;} 
		}

		public static string SameAsSource
		{
			get{return same;} 
		}
		public Rules()
		{
			ResourceMgr resources = new ResourceMgr();
			extExclude = "*.ini;*.bat;*.sfk;*.sfl;*.doc;*.dll;*.exe;*.jpg;*.jpeg;*.tmp";
			extInclude = "*.aif;*.aiff;*.aa3;*.snd;*.vox;*.ivc;*.mpg;*.mpeg;*.mmv;*.m1p;*.m1a;*.mp1;*.mp2;*.mpa;*.m2p;*.m2a;*.m2t;*.mp3;*.m4a;*.m4b;*.mp4;*.mxf;*.au;*.ogg;*.mov;*.qt;*.dv;*.raw;*.wav;*.sfa;*.pca;*.w64;*.dig;*.sd;*.avi;*.wav;*.wma;*.wmv;*.asf";
			extIncludeInstrument = "*.sf2;*.dls";
			effectsIgnore = resources.GetString("bc.IgnoredEffects");
			rendNoCustom = "vox;ivc;au;dig";
		}
	}
}

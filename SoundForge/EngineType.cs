using System;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for EngineType.
	/// </summary>
	[Guid("B0398BC1-7BDD-47ad-A62A-02BD2A84417A")]
	[ComVisible(true)]
	public enum EngineType
	{
		/// <summary>
		/// Zero is no engine; RunScriptText takes one of the other values to choose how the source
		/// is compiled.
		/// </summary>
		None     = 0,
		CSharp   = 1,
		JScript  = 2,
		VBScript = 3,
		Assembly = 4
	}
}

/*
 * Lets callers query a Forge object's attribute, chosen by ForgeObjectAttributeType, either as a
 * string or as an unsigned number.
 */
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for ISfForgeObject.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ISfForgeObject
	{
		string AttributeS(ForgeObjectAttributeType eType);
		uint AttributeU(ForgeObjectAttributeType eType);
	}
}

using System;

namespace SoundForge
{
	/// <summary>
	/// Summary description for ForgeObjectAttributeType.
	/// </summary>
	public enum ForgeObjectAttributeType:uint
	{
		/// <summary>
		/// The uint base matches the unmanaged attribute id that ISfForgeObject is given.
		/// </summary>
		Type           = 0,
		PresetFieldsId = 1
	}
}

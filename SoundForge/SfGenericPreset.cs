using System;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// A named block of settings that belongs to an effect or a renderer (its Owner).
	/// </summary>
	[ComVisible(true)]
	public class SfGenericPreset : ISfGenericPreset
	{
		private string name = "";
		private byte[] bytes = null;
		private object tag = null;
		private object owner = null;

		public SfGenericPreset() {}

		public SfGenericPreset(string nameIn, object ownerIn)
		{
			name = nameIn;
			owner = ownerIn;
		}

		// the data is copied, so changing the copy leaves the source alone
		public SfGenericPreset(ISfGenericPreset preset)
		{
			name = preset.Name;
			bytes = (null == preset.Bytes) ? null : (byte[])preset.Bytes.Clone();
			tag = preset.Tag;
			owner = preset.Owner;
		}

		public string Name { get { return name; } set { name = value; } }
		public int Size { get { return (null == bytes) ? 0 : bytes.Length; } }
		public object Tag { get { return tag; } set { tag = value; } }
		public byte[] Bytes { get { return bytes; } set { bytes = value; } }
		public object Fields { get { return null; } }
		public bool IsReadOnly { get { return false; } }
		public bool IsFixedSize { get { return false; } }
		public bool IsEffectPreset { get { return owner is ISfGenericEffect; } }
		public bool IsRenderTemplate { get { return owner is ISfRenderer; } }
		public bool IsUserUnsavedTemplate { get { return false; } }
		public object Owner { get { return owner; } set { owner = value; } }
	}
}

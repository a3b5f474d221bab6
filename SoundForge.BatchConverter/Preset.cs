/*
 * Preset holds one batch task: a generic preset blob with its owning effect or renderer, the
 * owner's display name, and output folder and file-name options. XML serialization writes the
 * name, data and owner through PresetName, PresetData and PresetOwner, while the XmlIgnore members
 * are left out. The PresetName and PresetData setters create an empty SfGenericPreset on demand,
 * and the PresetOwner setter needs that blob to exist already. When the owner lookup fails,
 * loadFailure stores a message that the display text then shows.
 */
using System;
using System.Xml.Serialization;
using SoundForge;

namespace SoundForge.BatchConverter
{
	/// <summary>
	/// Represents a batch converter Preset.
	/// </summary>
	public class Preset
	{
		#region members

		private int ordinal;
		private string ownerNameText;
		private ISfGenericPreset presetBlob;
		private string outFolder;
		private bool outPreserveSubfolders;
		private string outFileAppend;

		#endregion

		#region public methods

		[XmlIgnore] 
		public int Ordinal
		{
			get
			{
				return ordinal;
			}
			set
			{
				ordinal = value;
			}
		}

		/// <summary>
		/// A null value means no failure. Assigning a non-null blob through PresetBlob clears it.
		/// </summary>
		private string loadFailure = null;
		public bool LoadFailure
		{
			get
			{
				return null != loadFailure;
			}
		}

		[XmlIgnore]
		public ISfGenericPreset PresetBlob
		{
			get	
			{
				return presetBlob;
			}
			set
			{
				presetBlob = value;
				if (null != presetBlob)
					loadFailure = null;
			}
		}
		public string OwnerNameText
		{
			get	
			{
				return ownerNameText;
			}
			set
			{
				ownerNameText = value;
			}
		}
		[XmlIgnore] 
		public bool IsVST
		{
			get
			{
				// Only effect presets with non-empty data can report VST; every renderer preset
				// returns false.
				if (null != presetBlob && presetBlob.Size > 0 && presetBlob.IsEffectPreset)
				{
					ISfGenericEffect effect = (ISfGenericEffect) presetBlob.Owner;
					return effect.IsVST;
				}
				return false;
			}
		}
		public string GetDisplayText()
		{
			if (null != loadFailure)
				return loadFailure;
			return ownerNameText;
		}
		public string PresetName
		{
			get	
			{ 
				if (null == presetBlob)
					return "";
				return presetBlob.Name;	
			}
			set
			{
				if (null == presetBlob)
					presetBlob = new SfGenericPreset();
				presetBlob.Name = value;
			}
		}
		public byte[] PresetData
		{
			get	
			{
				if (null == presetBlob)
					return null;
				return presetBlob.Bytes;	
			}
			set
			{
				if (null == presetBlob)
					presetBlob = new SfGenericPreset();
				presetBlob.Bytes = value;
			}
		}
		[XmlIgnore]
		public int PresetDataSize
		{
			get	
			{ 
				if (null == presetBlob)
					return 0;
				return presetBlob.Size;	
			}
		}
		public string PresetOwner
		{
			get
			{
				// With no blob or no owner, the stored owner name is returned. Otherwise a Guid is
				// preferred over a Name, so a saved job keeps the most specific key.
				if (null == presetBlob || null == presetBlob.Owner)
					return ownerNameText;

				if (presetBlob.IsEffectPreset)
				{
					ISfGenericEffect effect = (ISfGenericEffect) presetBlob.Owner;
					if (null != effect)
					{
						if (null == effect.Guid)
							return effect.Name;
						else
							return effect.Guid;
					}
				}
				// Renderer presets reach here, and their owner is read as an ISfRenderer.
				ISfRenderer rend = (ISfRenderer) presetBlob.Owner;
				if (null != rend)
				{
					if (null == rend.Guid)
						return rend.Name;
					else
						return rend.Guid;
				}
				else
					return null;
			}
			set
			{
				// The setter is a no-op once an owner is attached or for same-as-source items.
				// Otherwise it searches effects first, then renderers, and replaces OwnerNameText
				// with the name that was found.
				if (null != presetBlob.Owner)
					return;

				if (OwnerNameText == Rules.SameAsSource) // hard-code same as source items
					return;

				object owner = null;
				ISfGenericEffect effect = Script.Application.FindEffect(value);
				if (null != effect)
				{
					OwnerNameText = effect.Name;
					owner = effect; 
				}
				else
				{
					ISfRenderer rend = Script.Application.FindRenderer(value, "");
					if (null != rend)
					{
						OwnerNameText = rend.Name;
						owner = rend; 
					}
				}

				presetBlob.Owner = owner;
				// The message is formatted from the previously stored owner name and the key that
				// was not found.
				if (null == owner)
				{
					ResourceMgr resources = new ResourceMgr();
					loadFailure = string.Format(resources.GetString("bc.PresetOwner.NotFound"), ownerNameText, value);
				}
			}
		}

		public string OutFolder
		{
			get	
			{ 
				return outFolder;	
			}
			set
			{
				outFolder = value;
			}
		}
		public bool OutPreserveSubfolders
		{
			get	
			{ 
				return outPreserveSubfolders;	
			}
			set
			{
				outPreserveSubfolders = value;
			}
		}
		public string OutFileAppend
		{
			get	
			{ 
				return outFileAppend;	
			}
			set
			{
				outFileAppend = value;
			}
		}
		public Preset ClonePreset()
		{
			// MemberwiseClone copies every field, including loadFailure. The blob is then replaced
			// with a new SfGenericPreset built from it, so the clone does not hold the same blob
			// object.
			Preset preset = (Preset) MemberwiseClone();
			if (null != preset.presetBlob)
				preset.presetBlob = new SfGenericPreset(presetBlob);
			return preset;
		}

		#endregion

		public override string ToString()
		{
			// After a load failure, its message replaces the owner name, giving for example
			// "message - PresetName".
			return string.Format("{0} - {1}", GetDisplayText(), PresetName);
		}
	}
}

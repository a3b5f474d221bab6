// Stand-in for the host audio editor: its effects and file formats (renderers), with their
// presets and templates.
using System;
using System.Collections;
using SoundForge;

namespace ForgeStandIn
{
    public class ItemList : IEnumerable
    {
        protected ArrayList items = new ArrayList();
        public ItemList(IEnumerable itemsIn) { foreach (object o in itemsIn) items.Add(o); }
        public int Count { get { return items.Count; } }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public IEnumVARIANT _NewEnum { get { throw new NotImplementedException(); } }
    }

    public class PresetList : ItemList, ISfPresetList
    {
        // presets of the owner from pairs of name and setting
        public PresetList(object owner, object[] namesAndSettings, Func<object, byte[]> bytesOf) : base(new object[0])
        {
            for (int i = 0; i < namesAndSettings.Length; i += 2)
            {
                SfGenericPreset p = new SfGenericPreset((string)namesAndSettings[i], owner);
                p.Bytes = bytesOf(namesAndSettings[i + 1]);
                items.Add(p);
            }
        }
        public ISfGenericPreset this[int index] { get { return (ISfGenericPreset)items[index]; } }

        // a copy of the preset named, or at the index given; null when there is none
        public ISfGenericPreset Find(object nameOrIndex)
        {
            if (nameOrIndex is int)
                return new SfGenericPreset(this[(int)nameOrIndex]);
            foreach (ISfGenericPreset p in items)
                if (p.Name == nameOrIndex as string)
                    return new SfGenericPreset(p);
            return null;
        }

        // lists the names and gives a copy of the chosen one, null on Cancel
        public ISfGenericPreset Choose(string title)
        {
            ArrayList names = new ArrayList();
            foreach (ISfGenericPreset p in items)
                names.Add(p.Name);
            object chosen = SfHelpers.ChooseItemFromList(title, names.ToArray());
            return (null == chosen) ? null : Find(chosen);
        }

        // settings given as a preset object or a preset name
        public byte[] SettingsOf(object presetOrName)
        {
            ISfGenericPreset p = presetOrName as ISfGenericPreset;
            if (null == p || p.Size == 0)
                p = Find((null == p) ? presetOrName as string : p.Name);
            if (null == p)
                throw new StandInException(StandInException.NoPreset);
            return p.Bytes;
        }
    }

    public class EffectList : ItemList, ISfEffectList
    {
        public EffectList(IEnumerable items) : base(items) {}
        public ISfGenericEffect this[int index] { get { return (ISfGenericEffect)items[index]; } }
    }

    public class RendererList : ItemList, ISfRendererList
    {
        public RendererList(IEnumerable items) : base(items) {}
        public ISfRenderer this[int index] { get { return (ISfRenderer)items[index]; } }
    }

    /// <summary>
    /// An effect: from the selected samples and the preset's settings it makes the change to
    /// each sample. A preset holds one double, a level in dB.
    /// </summary>
    public class Effect : ISfGenericEffect
    {
        public delegate Func<double, double> Maker(double[] selected, double setting);

        string name, guid;
        bool upsell;
        PresetList presets;
        public Maker Make;

        public Effect(string nameIn, string guidIn, bool upsellIn, Maker make, params object[] presetNamesAndLevels)
        {
            name = nameIn;
            guid = guidIn;
            upsell = upsellIn;
            Make = make;
            presets = new PresetList(this, presetNamesAndLevels, level => BitConverter.GetBytes((double)level));
        }

        public static ArrayList All()
        {
            return new ArrayList() {
                new Effect("Volume", "{6A1E0001-0000-4000-8000-000000000001}", false,
                    (sel, dB) => s => s * SfHelpers.dBToRatio(dB), "-6 dB", -6.0, "-3 dB", -3.0, "+6 dB", 6.0),
                new Effect("Normalize", "{6A1E0001-0000-4000-8000-000000000002}", false,
                    (sel, dB) => {
                        double peak = 0;
                        foreach (double s in sel) peak = Math.Max(peak, Math.Abs(s));
                        double gain = (peak > 0) ? SfHelpers.dBToRatio(dB) / peak : 1;
                        return s => s * gain;
                    }, "Peak -0.1 dB", -0.1, "Peak -6 dB", -6.0),
                new Effect("Invert", "{6A1E0001-0000-4000-8000-000000000003}", false, (sel, dB) => s => -s),
                new Effect("Mute", "{6A1E0001-0000-4000-8000-000000000004}", false, (sel, dB) => s => 0),
                new Effect("Noise Reduction", "{6A1E0001-0000-4000-8000-000000000005}", true, null),
            };
        }

        public string Name { get { return name; } }
        public string Guid { get { return guid; } }
        public object Tag { get; set; }
        /// <summary>
        /// In this stub every effect is fixed as built in, and as neither DirectX nor VST, unlike
        /// the host editor, where DirectX and VST plug-in effects report themselves as such.
        /// </summary>
        public bool IsBuiltIn { get { return true; } }
        public bool IsUpsell { get { return upsell; } }
        public bool IsDirectX { get { return false; } }
        public bool IsVST { get { return false; } }
        public bool IsAutomatable { get { return false; } }
        public bool IsChain { get { return false; } }
        public bool HasSettings { get { return presets.Count > 0; } }
        public bool HasDialog { get { return HasSettings; } }
        public ISfPresetList Presets { get { return presets; } }
        public PresetList PresetItems { get { return presets; } }

        public ISfGenericPreset GetPreset(object nameOrIndex)
        {
            return presets.Find(nameOrIndex);
        }

        public ISfGenericPreset ChoosePreset(IntPtr hwnd, object initial)
        {
            return presets.Choose(name);
        }
    }

    /// <summary>
    /// A file format. A template holds one byte, the bits a sample (0: the file's own).
    /// </summary>
    public class Renderer : ISfRenderer
    {
        string name, ext, guid;
        bool upsell;
        PresetList templates;

        public Renderer(string nameIn, string extIn, string guidIn, bool upsellIn, params object[] templateNamesAndBits)
        {
            name = nameIn;
            ext = extIn;
            guid = guidIn;
            upsell = upsellIn;
            templates = new PresetList(this, templateNamesAndBits, bits => new byte[] { (byte)(int)bits });
        }

        public static ArrayList All()
        {
            return new ArrayList() {
                new Renderer("Wave (Microsoft)", "wav", "{6A1E0002-0000-4000-8000-000000000001}", false,
                    "Default Template", 0, "8-bit PCM", 8, "16-bit PCM", 16),
                new Renderer("Sun AU", "au", "{6A1E0002-0000-4000-8000-000000000002}", false, "16-bit Big-Endian", 16),
                new Renderer("MP3 Audio", "mp3", "{6A1E0002-0000-4000-8000-000000000003}", true, "Default Template", 0),
            };
        }

        public string Name { get { return name; } }
        public string Extension { get { return ext; } }
        public string Guid { get { return guid; } }
        public object Tag { get; set; }
        public bool IsUpsell { get { return upsell; } }
        public bool IsInstrument { get { return false; } }
        public ISfPresetList Templates { get { return templates; } }
        public PresetList TemplateItems { get { return templates; } }

        public ISfGenericPreset GetTemplate(object nameOrIndex)
        {
            return templates.Find(nameOrIndex);
        }

        public ISfGenericPreset ChooseTemplate(IntPtr hwnd, object initial)
        {
            return templates.Choose(name);
        }
    }
}

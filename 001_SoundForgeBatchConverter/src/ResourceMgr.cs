namespace SoundForge.BatchConverter
{
    using System.CodeDom.Compiler;
    using System.Resources;
    using System.Reflection;

    // the Resource Manager class.
    public class ResourceMgr : ResourceManager
    {
        /// <summary>
        /// Loads from the given assembly, not necessarily this one.
        /// </summary>
        public ResourceMgr(string resFile, Assembly resAssembly) : base(resFile, resAssembly) {}
        /// <summary>
        /// Defaults to the fixed resource name and this module, so lookups fail if the embedded
        /// resource is renamed.
        /// </summary>
        public ResourceMgr() : this("SoundForge.BatchConverter.ResourceMgr", Assembly.GetExecutingAssembly()){}
    }
}

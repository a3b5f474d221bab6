/*
 * Resource manager over this assembly's SoundForge.BatchConverter.ResourceMgr resources; the
 * dialogs use it for their localized strings.
 */
namespace SoundForge.BatchConverter
{
	public class ResourceMgr : System.Resources.ResourceManager
	{
		public ResourceMgr(string resFile, System.Reflection.Assembly resAssembly) 
			: base(resFile, resAssembly) {}

		public ResourceMgr() 
			: this("SoundForge.BatchConverter.ResourceMgr",
			System.Reflection.Assembly.GetExecutingAssembly()) {}
	}
}

/*
 * Wraps a renderer so that ToString gives a localized display text built from the renderer's name
 * and extension. Fallback strings are used when there is no renderer or the formatted text comes
 * out empty.
 */
using System.Text;

namespace SoundForge.BatchConverter
{
    public class RenderWrapper
    {
        private ISfRenderer rend;

        public ISfRenderer RenderObject
        {
            get { return rend; }
        }
        
        public RenderWrapper(ISfRenderer rendIn)
        {
            rend = rendIn;
        }
        public override string ToString()
        {
            ResourceMgr resMgr = new ResourceMgr();
            if (null == rend) return resMgr.GetString("bc.null");

            string str = string.Format(resMgr.GetString("bc.RenderWrapper.ToStrFmt"), rend.Name, rend.Extension);

            if ("" == str || null == str)
                return resMgr.GetString("bc.RenderWrapper.NoName");

            return str;
        }
    }
    
}

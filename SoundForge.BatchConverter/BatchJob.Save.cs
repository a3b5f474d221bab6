/*
 * Lets a BatchJob save itself by passing itself and the file name to BatchJobLoader.SaveToFile.
 */
namespace SoundForge.BatchConverter
{
	public partial class BatchJob
	{
        public bool Save(string strFileName)
        {
            // Returns SaveToFile's bool result unchanged.
            return BatchJobLoader.SaveToFile(this, strFileName);
        }
    }
}

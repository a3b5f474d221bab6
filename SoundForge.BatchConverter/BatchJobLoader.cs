using System;
using System.IO;
using System.Xml.Serialization;

namespace SoundForge.BatchConverter
{
	/// <summary>
	/// Loads and saves batch jobs as XML.
	/// </summary>
	public class BatchJobLoader
	{
		/// <summary>
		/// Serialize a batch job list to XML.
		/// </summary>
		/// <param name="stm">The stream to write the XML to.</param>
		/// <param name="job">The batch job list to save as XML.</param>
		/// <returns><b>true</b> on success, <b>false</b> otherwise.</returns>
		public static bool	XmlSerialize(System.IO.Stream stm, BatchJob job)
		{
			bool success = false;
			// Any serialization exception is swallowed and reported as false.
			try
			{
				XmlSerializer ser = new XmlSerializer(typeof(BatchJob));
				ser.Serialize(stm, job);
				success = true;
			}
			catch(Exception)
			{
			}
			finally
			{
				// Saved runs only after a complete write.
				if (success)
					job.Saved();
			}
			return success;
		}

		/// <summary>
		/// Deserialize a batch job from a standard XML representation.
		/// </summary>
		/// <param name="stm">The stream that contains the XML file to load as a batch job.</param>
		/// <returns>The batch job that was deserialized.</returns>
		public static BatchJob XmlDeSerialize(System.IO.Stream stm)
		{
			XmlSerializer ser = new XmlSerializer(typeof(BatchJob));
			BatchJob job = null;
			try
			{
				// A parse failure is swallowed and yields null. Loaded runs only on a deserialized
				// job.
				job = (BatchJob) ser.Deserialize(stm);
			}
			catch(Exception)
			{
			}
			finally
			{
				if (null != job)
					job.Loaded();
			}
			return job;
		}

		/// <summary>
		/// Serialize a batch job list to an XML file.
		/// </summary>
		/// <param name="job">The batch job list to serialize.</param>
		/// <param name="destFileName">The file name to save the XML file as.</param>
		/// <returns><b>true</b> on success, <b>false</b> otherwise.</returns>
		public static bool SaveToFile(BatchJob job, string destFileName)
		{
			bool success = false;
			if (File.Exists(destFileName))
				File.Delete(destFileName);
			FileStream fs = new FileStream(destFileName, System.IO.FileMode.Create);
			if (null == fs)
				return false;
			// The stream is closed whatever the result. Errors from opening the file are not
			// caught and reach the caller.
			success = XmlSerialize(fs, job);
			fs.Close();
			return success;
		}

		/// <summary>
		/// Load a batch job from an XML file.
		/// </summary>
		/// <param name="sourceFileName">The file name to load the batch job from.</param>
		/// <returns>The loaded batch job, or <b>null</b> if it could not be read.</returns>
		public static BatchJob LoadFromFile(string sourceFileName)
		{
			// Opening errors propagate to the caller, and only XML parse failures return null.
			FileStream fstm = new System.IO.FileStream(sourceFileName, System.IO.FileMode.Open);
			if (null == fstm)
				return null;
			BatchJob job = XmlDeSerialize(fstm);
			fstm.Close();
			// The job's file name is recorded only when loading succeeded.
			if (null != job)
				job.Filename = sourceFileName;
			return job;
		}
		public BatchJobLoader()
		{
		}
	}
}

/*
 * FileRegion pairs an audio selection with the path of the file or folder it applies to, plus
 * flags that Run reads. IsFolder makes Run expand the folder's files, and DoNotClose keeps the
 * file open after processing. FileRegionCollection is a typed list of these regions and is Run's
 * input.
 */
using System.Collections;

namespace SoundForge.BatchConverter
{
/// <summary>
/// Concretized derivation of SfAudioSelection that also carries the file it applies to.
/// </summary>
public class FileRegion : SfAudioSelection
{
	public bool DoNotClose
	{
		get { return doNotClose; }
		set { doNotClose=value; }
	}
	int WalkDepth
	{
		get { return walkDepth; }
		set { walkDepth=value; }
	}
	public string Filename
	{
		get { return filename; }
		set { filename=value; }
	}
	public bool IsFolder
	{
		get { return isFolder; }
		set { isFolder=value; }
	}
	public string FileExt
	{
		get { return fileExt; }
		set { fileExt=value; }
	}

	string filename;
	bool isFolder;
	string fileExt="";
	int walkDepth=0;
	bool doNotClose=false;

	/// <summary>
	/// Copies the selection through the base constructor; DoNotClose stays false unless the
	/// three-argument constructor is used.
	/// </summary>
	public FileRegion(string fname, SfAudioSelection asel)
		: base(asel)
	{
		Filename=fname;
		walkDepth=0;
	}
	public FileRegion(string fname, SfAudioSelection asel, bool doNotCloseIn)
		: base(asel)
	{
		doNotClose=doNotCloseIn;
		Filename=fname;
		walkDepth=0;
	}
}

public class FileRegionCollection : System.Collections.CollectionBase 
{
	public FileRegion this[int i] 
	{
		get{ return(FileRegion)List[i]; }
		set{ List[i]=value; }
	}

	public int Add(FileRegion value) 
	{
		return(List.Add(value));
	}

	public int IndexOf(FileRegion value) 
	{
		return(List.IndexOf(value));
	}

	public void Insert(int index, FileRegion value) 
	{
		List.Insert(index, value);
	}

	public void Remove(FileRegion value) 
	{
		List.Remove(value);
	}

	/// <summary>
	/// Sorts InnerList directly, which bypasses CollectionBase's change hooks.
	/// </summary>
	public void Sort(IComparer comparer)
	{
		InnerList.Sort(comparer);
	}

	public bool Contains(FileRegion value) 
	{
		// If value is not of type FileRegion, this will return false.
		return(List.Contains(value));
	}
}

}

using System;
using System.Collections;

namespace SoundForge.BatchConverter
{
	/// <summary>
	/// Wrapper for a list of Batch Converter presets.
	/// </summary>
	public class TaskList : System.Collections.CollectionBase
	{
		private bool hasChanged;
		public bool HasChanged
		{
			get
			{
				return hasChanged;
			}
			set
			{
				hasChanged = value;
			}
		}
		public Preset this[int i]  // Indexer declaration
		{
			get 
			{
				return (Preset) List[i];
			}
			set 
			{			
				hasChanged = true;
				// Ordinal is not updated here; only Add, RemoveAt and the move methods set it.
				List[i] = value;
			}
		}

		/// <summary>
		/// Add (append) a preset to the list.
		/// </summary>
		/// <param name="value">The Preset to add.</param>
		/// <returns>The index of the added preset.</returns>
		public int Add(Preset value)
		{
			int index = List.Add(value);
			this[index].Ordinal = index;
			hasChanged = true;
			return index;
		}

		/// <summary>
		/// Determine a Preset's index.
		/// </summary>
		/// <param name="value">The <see cref="Preset"/> to search for.</param>
		/// <returns>The index of the <see cref="Preset"/>.</returns>
		public int IndexOf(Preset value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Insert a Preset at a specified position.
		/// </summary>
		/// <param name="index">The position at which to insert the <see cref="Preset"/>.</param>
		/// <param name="value">The <see cref="Preset"/> to insert.</param>
		public void Insert(int index, Preset value)
		{
			List.Insert(index, value);
			// Renumber the inserted item and those after it so each Ordinal matches its index.
			for (int j=index; j < List.Count; j++)
				this[j].Ordinal = j;
			hasChanged = true;
		}

		/// <summary>
		/// Remove the specified preset from the list.
		/// </summary>
		/// <param name="value">The Preset to remove.</param>
		/// <returns>The preset before the removed one, else the one now at its position, else <b>null</b>.</returns>
		public Preset RemoveAt(Preset value)
		{
			int i = List.IndexOf(value);
			List.RemoveAt(i);
			// Renumber the items after the removed one so each Ordinal matches its index again.
			for (int j=i; j < List.Count; j++)
				this[j].Ordinal = j;
			hasChanged = true;
			// Gives the item to select next: the previous item, else the new first item, else null
			// once the list is empty.
			if (i != 0)
				return (Preset) List[i-1];
			else if (List.Count > 0)
				return (Preset) List[i];
			return null;
		}
		
		/// <summary>
		/// Determines wether the specified <see cref="Preset"/> is in the list.
		/// </summary>
		/// <param name="value">The <see cref="Preset"/> to search for.</param>
		/// <returns><b>true</b> if found, <b>false</b> otherwise.</returns>
		public bool Contains(Preset value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// Renderers that use "Same as Source" for Template are last in the render order.
		/// </summary>
		public void ReorderRenderers()
		{
			ArrayList items = new ArrayList();
			foreach (Preset p in this)
			{
				// An item counts as "same as source" only when owner, file append and folder all
				// equal that text.
				if (p.OwnerNameText == Rules.SameAsSource && p.OutFileAppend == Rules.SameAsSource && p.OutFolder == Rules.SameAsSource)
					items.Add(p);				// add renderer to common list
			}
			// Skipped only when the first match is already the last item. Otherwise every match
			// moves to the end in its current order. For example, A,S1,B,S2 becomes A,B,S1,S2.
			if (items.Count >= 1 && items[0] != this[Count-1])
			{
				hasChanged = true;
				Preset p;
				for (int i=0; i < items.Count; i++)
				{
					p = (Preset) items[i];
					RemoveAt(p);
					Add(p);
				}
			}
		}

		#region move items

		public void MoveUp(Preset value)
		{
			// The first item cannot move up.
			if (List.IndexOf(value) != 0)
			{
				int i = List.IndexOf(value);
				int j = List.IndexOf(value) - 1;
				List.RemoveAt(i);
				List.Insert(j, value);
				// A swap changes only positions i and j, so only those two Ordinals are
				// renumbered.
				this[i].Ordinal = i;
				this[j].Ordinal = j;
				hasChanged = true;
			}
		}
		public void MoveDown(Preset value)
		{
			int last = List.Count - 1;
			if (List.IndexOf(value) < last)
			{
				int i = List.IndexOf(value);
				int j = List.IndexOf(value) + 1;
				List.RemoveAt(i);
				List.Insert(j, value);
				this[i].Ordinal = i;
				this[j].Ordinal = j;
				hasChanged = true;
			}
		}

		#endregion
		/// <summary>
		/// Counts presets whose owner lookup failed; 0 means every preset loaded.
		/// </summary>
		public int CheckForErrors()
		{
			int i = 0; 
			foreach (Preset p in this)
			{
				if (p.LoadFailure)
					i++;
			}
			return i;
		}
		public TaskList()
		{
			hasChanged = false;
		}
		public TaskList Clone()
		{
			TaskList copy = new TaskList();
			foreach(Preset el in this)
				copy.Add(el.ClonePreset());
			// Add marks the copy as changed, so the flag is reset to make a fresh clone count as
			// unchanged.
			copy.hasChanged = false;
			return copy;
		}


	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An alternative to List<T> that doesn't allocate or de-allocate memory like crazy.
/// </summary>

public sealed class FastList<T> : System.Collections.IList,
	System.Collections.Generic.IList<T>
{
	T[] m_Data;
	int m_Count;
	/// <summary>
	/// Returned for out-of-range reads and misses, and written into vacated slots so the buffer
	/// keeps no stale references.
	/// </summary>
	static readonly T NONE = default(T);
	
	public FastList() : this(0) { }
	public FastList( int capacity ) { m_Data = new T[capacity]; m_Count = 0; }
	/// <summary>
	/// The buffer is used as is, not copied; Count becomes its full length.
	/// </summary>
	public FastList( T[] buffer ) { m_Data = (buffer != null) ? buffer : new T[0]; m_Count = m_Data.Length; }


	// Implement the IList interface
	bool  System.Collections.IList.    IsFixedSize { get { return false; } }
	bool  System.Collections.IList.    IsReadOnly { get { return false; } }
	bool  System.Collections.ICollection.    IsSynchronized { get { return false; } }
	bool  System.Collections.Generic.ICollection<T>.    IsReadOnly { get { return false; } }

	int		System.Collections.IList.	Add( System.Object value )		
	{ 
		// Values that are not T, null included, are ignored and yield -1; otherwise the new index
		// is returned.
		if( value is T ) { Add((T)value); return m_Count - 1; } 
		return -1; 
	}
	bool	System.Collections.IList.	Contains( System.Object value ) 
		{ return (value is T) ? Contains((T)value) : false; }
	int		System.Collections.IList.	IndexOf( System.Object value ) 
		{ return (value is T) ? IndexOf((T)value) : NotFound; }
	void	System.Collections.IList.	Insert( int index, System.Object value ) 
		{ if( value is T ) Insert( index, (T)value ); }
	void	System.Collections.IList.	Remove( System.Object value ) 
		{ if( value is T ) Remove( (T)value ); }
	void	System.Collections.Generic.ICollection<T>.	CopyTo( T[] array, int index )
		{ CopyTo( array, index ); }
	bool	System.Collections.Generic.ICollection<T>.	Remove( T element )
		{ int idx = IndexOf(element); if( idx == NotFound ) { return false; } else { RemoveAt(idx); return true; } }
		
	/// <summary>
	/// Writes of values that are not T are ignored, like out-of-range writes.
	/// </summary>
	object	System.Collections.IList.	this[int idx] { get { return this[idx]; } set { if( value is T ) { this[idx] = (T)value; } } }
	object	System.Collections.ICollection.	SyncRoot { get { return this; } }
	
	void	System.Collections.ICollection.	CopyTo( System.Array array, int index ) 
	{
		if (array == null) return;
		if (index < 0) return;
		if (m_Count == 0) return;
		// The element type must match T exactly; an array of a base type also throws.
		if (typeof(T) != array.GetType().GetElementType()) { throw new System.ArrayTypeMismatchException(); }
		// Copies at most Count items, cut to the room left after index.
		int num = array.Length - index;
		if (num <= 0) return;
		if (num > m_Count) num = m_Count;
		System.Array.Copy(m_Data, 0, array, index, num);
	}

	System.Collections.IEnumerator	System.Collections.IEnumerable.	GetEnumerator() { return new Enumerator(this); }

	/// <summary>
	/// Element access. Out-of-range reads return the default value, out-of-range writes are ignored.
	/// </summary>

	public T this[int idx]
	{
		get { return (idx >= 0 && idx < m_Count) ? m_Data[idx] : NONE; }
		set { if (idx >= 0 && idx < m_Count) m_Data[idx] = value; }
	}

	public int Count { get { return m_Count; } }

	/// <summary>
	/// List capacity. Increasing this affects the memory footprint of your application!
	/// Use only when you need to make sure that the list never gets resized during the gameplay.
	/// </summary>

	public int Capacity
	{
		get
		{
			return m_Data.Length;
		}
		set
		{
			// Capacity only grows; smaller values are ignored, so shrinking needs Trim.
			if (m_Data.Length < value)
			{
				T[] oldData = m_Data;
				m_Data = new T[value];
				if (m_Count > 0) System.Array.Copy(oldData, m_Data, m_Count);
			}
		}
	}

	/// <summary>
	/// Add the specified item to the end of the list.
	/// </summary>

	public void Add (T element)
	{
		// Doubles when full: 0 becomes 8, then 16, 32 and so on.
		if (m_Count == m_Data.Length)
			Capacity = (m_Count > 0) ? m_Count << 1 : 8;

		m_Data[m_Count] = element;
		++m_Count;
	}

	/// <summary>
	/// Adds the specified item to the end of the array if it doesn't exist already.
	/// </summary>

	public void AddUnique (T element) { if (!Contains(element)) Add(element); }

	/// <summary>
	/// Add the specified items to the end of the array.
	/// </summary>

	public void AddRange (T[] array)
	{
		// The array must not be null.
		int newSize = m_Count + array.Length;

		// Grows to twice the new size, e.g. 5 held plus 4 added gives capacity 18; an exact fit
		// still grows.
		if (newSize >= m_Data.Length)
			Capacity = (newSize > 0) ? newSize << 1 : 8;

		System.Array.Copy(array, 0, m_Data, m_Count, array.Length);
		m_Count = newSize;
	}

	/// <summary>
	/// Add the specified items to the end of the array.
	/// </summary>

	public void AddRange (FastList<T> list)
	{
		int newSize = m_Count + list.m_Count;

		if (newSize >= m_Data.Length)
			Capacity = (newSize > 0) ? newSize << 1 : 8;

		System.Array.Copy(list.m_Data, 0, m_Data, m_Count, list.m_Count);
		m_Count = newSize;
	}

	/// <summary>
	/// Insert an item at the specified index.
	/// </summary>

	public void Insert (int idx, T element)
	{
		if (m_Count == m_Data.Length)
			Capacity = (m_Count > 0) ? m_Count << 1 : 8;

		// Shifts every slot from idx to the end of the buffer up by one; the grow check above
		// ensures the dropped last slot was unused.
		System.Array.Copy(m_Data, idx, m_Data, idx + 1, m_Data.Length - idx - 1);
		m_Data[idx] = element;
		++m_Count;
	}

	/// <summary>
	/// Remove the specified item from the list. Note that RemoveAt() is faster and is advisable if you already know the index.
	/// </summary>

	public void Remove (T element)
	{
		// A missing element gives -1, which RemoveAt ignores.
		int index = IndexOf(element);
		RemoveAt(index);
	}

	/// <summary>
	/// Remove the specified item by moving the last item into its place.
	/// </summary>
	public void RemoveWithSwap( T element )	
	{
		// Order is not kept; the last element fills the gap, so no shifting is needed.
		int index = IndexOf(element);
		if(index >= 0)
		{
			int lastIdx = --m_Count;
			if( index != lastIdx ) { m_Data[index] = m_Data[lastIdx]; }
			m_Data[lastIdx] = NONE;
		}
	}

	/// <summary>
	/// Remove an item at the specified index.
	/// </summary>

	public void RemoveAt (int idx)
	{
		if (idx >= 0 && idx < m_Count)
		{
			// Keep in mind that here, "size" is technically "MaxIndex"
			int size = idx + 1;
			int remainder = m_Count - size;
			
			if (remainder > 0)
			{
				// E.g. Count 5, idx 1: three items move from slot 2 to slot 1, then slot 4 is
				// cleared.
				System.Array.Copy(m_Data, size, m_Data, idx, remainder);
				idx = m_Count - 1;
			}
			
			// Clearing the freed slot lets its reference be collected.
			m_Data[idx] = NONE;
			--m_Count;
		}
	}

	/// <summary>
	/// Remove an item at the specified index.
	/// </summary>

	public void RemoveAtWithSwap (int idx)
	{
		if (idx >= 0 && idx < m_Count)
		{
			int lastIdx = --m_Count;
			if( idx != lastIdx ) { m_Data[idx] = m_Data[lastIdx]; }
			m_Data[lastIdx] = NONE;
		}
	}

	/// <summary>
	/// Clear the array by resetting its size to zero. Note that the memory is not actually released.
	/// </summary>

	public void Clear() 
	{ 
		// Both paths reset the used slots only; capacity is kept.
		if(m_Count < 16) { while( m_Count-- > 0 ) { m_Data[m_Count] = NONE;} }
		else { System.Array.Clear(m_Data, 0, m_Count); }
		m_Count = 0;
	}

	/// <summary>
	/// Release all data and reset the count to zero.
	/// </summary>

	public void Release() { m_Data = new T[0]; m_Count = 0; }

	/// <summary>
	/// Makes sure that the array is of appropriate size. The excess of the array beyond its real size is cut off.
	/// </summary>

	public void Trim ()
	{
		// If all elements are still in here, we're done
		if( m_Count == m_Data.Length ) { return; }
		// Count 0 leaves an empty buffer; the next Add then grows it to 8.
		T[] temp = new T[m_Count];
		System.Array.Copy(m_Data, temp, m_Count);
		m_Data = temp;
	}

	/// <summary>
	/// Returns the index of the specified element within the buffer.
	/// </summary>

	public int IndexOf (T element)
	{
		// object.Equals matches nulls and uses the type's own Equals; value types are boxed for
		// each compare.
		for (int i = 0; i < m_Count; ++i) { if (object.Equals(m_Data[i], element)) { return i; } }
		return NotFound;
	}
	
	/// <summary>
	/// Returns the first element that returns 'true' in the match function.
	/// </summary>
	
	public T Find (System.Predicate<T> match) 
	{ 
		for (int i = 0; i < m_Count; ++i) 
		{ 
			T val = m_Data[i];
			if (match(val)) { return val; }
		} 
		// A miss is indistinguishable from a stored default value.
		return NONE; 
	}

	/// <summary>
	/// Returns all elements that return 'true' in the match function.
	/// </summary>
	
	public FastList<T> FindAll (System.Predicate<T> match)
	{
		// Sized to Count so adding never grows the result.
		FastList<T> fl = new FastList<T>(m_Count);
		for (int i = 0; i < m_Count; ++i) 
		{ 
			T val = m_Data[i];
			if (match(val)) { fl.Add(val); } 
		}
		return fl;
	}

	/// <summary>
	/// Searches the array and returns the index of the first element that matches specified criteria (via predicate).
	/// </summary>

	public int FindIndex (System.Predicate<T> match)
	{
		for (int i = 0; i < m_Count; ++i)
			if (match(m_Data[i]))
				return i;
		return NotFound;
	}

	/// <summary>
	/// Searches the array and returns the index of the last element that matches specified criteria (via predicate).
	/// </summary>

	public int FindLastIndex (System.Predicate<T> match)
	{
		for (int i = m_Count; --i >= 0;) if (match(m_Data[i])) { return i; }
		return NotFound;
	}

	/// <summary>
	/// Searches backwards from the specified index and returns the index of the last element that matches specified criteria (via predicate).
	/// </summary>

	public int FindLastIndex (int idx, System.Predicate<T> match)
	{
		// idx is clamped to the last element; a negative idx returns -1 without calling match.
		for (idx = Mathf.Min(idx, m_Count - 1); idx >= 0; --idx) if (match(m_Data[idx])) { return idx; }
		return NotFound;
	}

	/// <summary>
	/// Returns 'true' if the specified element is within the buffer.
	/// </summary>

	public bool Contains (T element)
	{
		for (int i = 0; i < m_Count; ++i)
			if (object.Equals(m_Data[i], element))
				return true;
		return false;
	}

	/// <summary>
	/// Checks to see if any element within the list matches specified criteria.
	/// </summary>

	public bool Exists (System.Predicate<T> match) { return (FindIndex(match) != NotFound); }

	/// <summary>
	/// Sort the buffer using the specified comparer.
	/// </summary>

	public void Sort (System.Comparison<T> comparison)
	{
		// Only the first Count slots are sorted; Array.Sort does not keep the order of equal
		// items.
		System.Array.Sort<T>(m_Data, 0, m_Count, new Comparer(comparison));
	}
	
	public void Shuffle() {
		// Fisher-Yates over the first Count slots; the slots past Count are left as they are.
		for (int i = m_Count - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			T swap = m_Data[i]; m_Data[i] = m_Data[j]; m_Data[j] = swap;
		}
	}
	/// <summary>
	/// Returns a random item from the array.
	/// </summary>

	public T RandomOrDefault() { return (m_Count > 0) ? m_Data[Random.Range(0, m_Count)] : NONE; }

	/// <summary>
	/// Returns the internal buffer without copying it. Its length may exceed Count.
	/// </summary>

	public T[] RawArray() { return m_Data; }
	
	/// <summary>
	/// Returns the list as an array. Note that doing so will force it to allocate memory,
	/// so make sure you don't call this function every frame.
	/// </summary>

	public T[] ToArray ()
	{
		T[] list = new T[m_Count];
		System.Array.Copy(m_Data, list, m_Count);
		return list;
	}
	
	/// <summary>
	/// Copies the list into the specified array.
	/// </summary>
	
	public int CopyTo (T[] array) { return CopyTo(array, 0); }

	/// <summary>
	/// Copies the list into the specified array, starting at the given index.
	/// </summary>
	
	public int CopyTo (T[] array, int index)
	{
		// Returns the number copied; null, negative index or no room copy nothing instead of
		// throwing.
		if (array == null) return 0;
		if (index < 0) return 0;
		if (m_Count == 0) return 0;

		int rem = array.Length - index;
		if (rem <= 0) return 0;
		if (rem > m_Count) rem = m_Count;
		System.Array.Copy(m_Data, 0, array, index, rem);
		return rem;
	}

	/// <summary>
	/// Returned as an interface, so the struct enumerator is boxed here.
	/// </summary>
	public System.Collections.Generic.IEnumerator<T> GetEnumerator() { return new Enumerator(this); }

	/// <summary>
	/// Struct-based enumerator.
	/// </summary>

	[System.Serializable]
	public struct Enumerator : System.Collections.IEnumerator, System.IDisposable, System.Collections.Generic.IEnumerator<T>
	{
		FastList<T> m_List;
		int m_Index;
		T m_Current;
		public Enumerator( FastList<T> list ) { m_List = list; m_Index = -1; m_Current = NONE; }
		void	System.IDisposable.	Dispose() {}
		/// <summary>
		/// There is no change check, so edits during a loop are seen directly; at the end it
		/// resets, so a further MoveNext starts over.
		/// </summary>
		public bool MoveNext	() { ++m_Index; if( m_Index < m_List.Count ) { m_Current = m_List[m_Index]; return true; } Reset(); return false; }
		public void Reset	() { m_Index = -1; m_Current = NONE; }
		object	System.Collections.IEnumerator.Current	{ get { return m_Current; } }
		public T Current { get { return m_Current; } }
	}

	/// <summary>
	/// Using reflection to print out a prettier list.
	/// </summary>

	public override string ToString() { return string.Format("FastList<{0}>({1})", typeof(T).Name, Count); }

	/// <summary>
	/// This comparer is here for proper Sort functionality.
	/// </summary>

	sealed class Comparer : System.Collections.Generic.IComparer<T>
	{
		System.Comparison<T> m_Comparison;
		public Comparer(System.Comparison<T> comparison) { m_Comparison = comparison; }
		int System.Collections.Generic.IComparer<T>.Compare( T x, T y ) { return m_Comparison(x, y); }
	}

	/// <summary>
	/// Same value as the not-found index, which Exists compares against.
	/// </summary>
	const int NotFound = -1;
}

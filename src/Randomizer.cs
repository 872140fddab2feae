/*
 * Returns added items at random from a current pool, moving each drawn item into a waiting pool.
 * When one item is left, it is returned and the two pools swap. With two or more items, that item
 * sits out the next round, so nothing comes up twice in a row.
 */
using UnityEngine;
using System.Collections.Generic;

public class Randomizer<T>
{
	List<T> m_Curr = null;
	List<T> m_Next = null;

	public Randomizer( int initSize = 2 )
	{
		m_Curr = new List<T>(initSize - 1);
		m_Next = new List<T>(initSize - 1);
	}
		
	public int	Count { get { return m_Curr.Count + m_Next.Count; } }

	public void Add( T x )
	{
		m_Curr.Add(x);
	}

	public T Get()
	{
		if( m_Curr.Count > 1 )
		{
			int randIdx = UnityEngine.Random.Range(0, m_Curr.Count);
			T x = m_Curr[randIdx];
			m_Curr.RemoveAt( randIdx );
			m_Next.Add(x);
			return x;
		}
		else
		{
			// The swap puts the item just returned into the waiting pool, e.g. current [b] and
			// waiting [a] become [a] and [b].
			T x = m_Curr[0];
			if( m_Next.Count > 0 )
			{
				var tmp = m_Curr;
				m_Curr = m_Next;
				m_Next = tmp;
			}
			return x;
		}
	}

	public bool	Contains( T x )
	{
		return m_Curr.Contains(x) || m_Next.Contains(x);
	}

	public void Clear()
	{
		m_Curr.Clear();
		m_Next.Clear();
	}
}

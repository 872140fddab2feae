/*
 * Spawns monsters for numbered waves from pooled objects. Awake gathers the SpawnPosition-tagged
 * objects and calls the virtual Init hook. The wave coroutines read five kind-and-count pairs for
 * the current wave and take each monster from the cache. Each monster is placed at a random spawn
 * point with a random uniform scale, registered in the game manager's current list, activated, and
 * then given Init and Spawned calls. CheckLevelEnd polls that list and starts the next wave once
 * it is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public struct WaveData
{
	public int m_kind;
	public int m_num;
	public WaveData(int k,int n)
	{
		m_kind = k;
		m_num = n;
	}
}

public class xmSpawnManagerbase : MonoBehaviour 
{
	public GameObject[] m_spawnPosList;

	/// <summary>
	/// Reads the row named Wave plus the number from the Data_SpawnMap1 table as five
	/// kind-and-count pairs; it needs at least ten numeric fields, since int.Parse throws
	/// otherwise.
	/// </summary>
	protected List<WaveData> GetWaveData(int waveNum)
	{
		string[] row = xmDataReader.GetDataByName("Wave" + waveNum, "Data_SpawnMap1");
		List<WaveData> waveData = new List<WaveData>();
		waveData.Add(new WaveData(int.Parse(row[0]),int.Parse(row[1]))); //怪物类型，数量
		waveData.Add(new WaveData(int.Parse(row[2]),int.Parse(row[3]))); //怪物类型，数量
		waveData.Add(new WaveData(int.Parse(row[4]),int.Parse(row[5]))); //怪物类型，数量
		waveData.Add(new WaveData(int.Parse(row[6]),int.Parse(row[7]))); //怪物类型，数量
		waveData.Add(new WaveData(int.Parse(row[8]),int.Parse(row[9]))); //怪物类型，数量
		return waveData;
	}

	public virtual void Init()
	{
		
	}

	void Awake()
	{
		m_spawnPosList = GameObject.FindGameObjectsWithTag("SpawnPosition");
		// Init runs after the spawn list is filled, so overrides can use the spawn points.
		Init();
	}

	protected IEnumerator StartWaveOneByOne()
	{
		int waveNum = xmGameSettings.m_currentGameWave;
		yield return new WaitForSeconds(0);
		List<WaveData> waveData = GetWaveData(waveNum);
		for(int i = 0;i<waveData.Count;i++)
		{
			// Example: pairs (2,3) and (5,0) spawn three monsters of kind 2, one second apart, and
			// none of kind 5.
			for(int j = 0;j<waveData[i].m_num;j++)
			{				
				GameObject mst = xmCacheManager.m_Instance.Get(CacheType.MonsterNormal,waveData[i].m_kind);
				if(mst != null)
				{
					// Random.Range with ints excludes the upper bound, so any index of the spawn
					// list can be picked; the list must not be empty.
					int posNum = Random.Range(0,m_spawnPosList.Length);
					mst.transform.position = m_spawnPosList[posNum].transform.position;
					// Float Random.Range gives a scale between 0.5 and 1.8, the same on all three
					// axes.
					float randomsize = Random.Range(0.5f,1.8f);
					mst.transform.localScale = new Vector3(randomsize,randomsize,randomsize);
					xmMstBase xmmst = mst.GetComponent<xmMstBase>();
					xmGameManager.Instance.m_currentMstList.Add(xmmst);
					mst._SetActiveRecursively(true);
					xmmst.Init();
					xmmst.Spawned();
				}
				else
				{
					Debug.Log("can't get the monter"+ waveData[i].m_kind);
				}
				// The one-second wait runs even when the cache returned nothing.
				yield return new WaitForSeconds(1);
			}
		}
	}

	 protected virtual IEnumerator StartWaveAll()
	{
		int waveNum = xmGameSettings.m_currentGameWave;
		List<WaveData> waveData = GetWaveData(waveNum);
		for(int i = 0;i<waveData.Count;i++)
		{
			for(int j = 0;j<waveData[i].m_num;j++)
			{		
				int posNum = Random.Range(0,m_spawnPosList.Length);
				int kind = waveData[i].m_kind;
				SpawnMst(posNum,kind);
				// Here monsters come one per frame, through the overridable SpawnMst.
				yield return new WaitForEndOfFrame();
			}
		}
	}

	public virtual void SpawnMst(int posNum,int kind)
	{
		GameObject mst = xmCacheManager.m_Instance.Get(CacheType.MonsterNormal,kind);
		if(mst != null)
		{
			mst.transform.position = m_spawnPosList[posNum].transform.position;
			float randomsize = Random.Range(0.5f,1.8f);
			mst.transform.localScale = new Vector3(randomsize,randomsize,randomsize);
			xmMstBase xmmst = mst.GetComponent<xmMstBase>();
			xmGameManager.Instance.m_currentMstList.Add(xmmst);
			mst._SetActiveRecursively(true);
			xmmst.Init();
			xmmst.Spawned();
		}
		else
		{
			Debug.Log("can't get the monter"+ kind);
		}
	}

	public virtual void SpawnMstCrowd(int CroudNum,Vector3 pos,EnemyType kind)
	{
		// All CroudNum monsters appear in the same frame at pos, with a fixed scale of 0.5.
		for(int i = 0;i<CroudNum;i++)
		{		
			GameObject mst = xmCacheManager.m_Instance.Get(CacheType.MonsterNormal,(int)kind);
			if(mst != null)
			{
				mst.transform.position = pos;
				float randomsize = 0.5f;
				mst.transform.localScale = new Vector3(randomsize,randomsize,randomsize);
				xmMstBase xmmst = mst.GetComponent<xmMstBase>();
				xmGameManager.Instance.m_currentMstList.Add(xmmst);
				mst._SetActiveRecursively(true);
				xmmst.Init();
				xmmst.Spawned();
			}
			else
			{
				Debug.Log("can't get the monter"+ kind);
			}
		}
	}

	protected IEnumerator CheckLevelEnd()
	{
		while(true)
		{
			yield return new WaitForSeconds(5);
			// Checked every five seconds; a wave whose counts are all zero leaves the list empty,
			// so the following wave starts on the next check.
			if(xmGameManager.Instance.m_currentMstList.Count <= 0)
			{
				xmGameSettings.m_currentGameWave++;
				StartCoroutine(StartWaveAll());
			}
		}
	}
}

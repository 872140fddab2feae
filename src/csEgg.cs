/*
 * Waits one second after the object starts, then instantiates the prefab loaded from Resources at
 * "characters/EnemyZombile" at this object's position.
 */
using UnityEngine;
using System.Collections;

public class csEgg : MonoBehaviour
{
	private GameObject CreatedEnemy;
	private Transform thisT;
	private bool CreatChild;
	
	void Awake()
	{
		thisT = transform;
	}
	
	IEnumerator Start ()
	{
		yield return new WaitForSeconds(1f);
		OnDead();
	}
	
	public void OnDead()
	{
		
		int k = Random.Range(0,100);
		
		CreatedEnemy = Instantiate(Resources.Load("characters/EnemyZombile"),thisT.position,Quaternion.identity) as GameObject;
	}

}

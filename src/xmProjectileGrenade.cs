/*
 * Launches a grenade and makes its impact an area blast. OnEnable homes on target, otherwise arcs
 * to targetPos, otherwise flies straight. ShowHitEffect plays an explosion and damages everything
 * nearby, not just the struck object.
 */
using UnityEngine;

public class xmProjectileGrenade : xmProjectile
{
    private void OnEnable()
    {
        if (target != null)
        {
            StartCoroutine("MissileRoutine");
        }
        else if(targetPos != Vector3.zero)
        {
            StartCoroutine(MissileRoutine(targetPos));
        }
        else
        {
            StartCoroutine(StraightShoot(transform.forward,10f));
        }
    }
    
    public override void ShowHitEffect()
    {    	
    	Transform effect=null;
		if(m_hitObject != null)
		{
			effect = xmCacheManager.m_Instance.Get(CacheType.ExpolosionNormal).transform;
		}
		else
		{
			effect = xmCacheManager.m_Instance.Get(CacheType.ExpolosionEffect).transform;
		}
		
		if(m_audioCtrl)
        {
            // Random.Range(1,3) on ints yields 1 or 2.
            m_audioCtrl.PlaySound("explosion" + Random.Range(1,3));
        }
        
		if(effect != null)
		{
            effect.position = thisT.position;
            effect.gameObject._SetActiveRecursively(true);
		}
		
		// Every non-trigger collider within 2 units except the shooter is damaged. An object is
		// damaged once per such collider, and the struck object is damaged only through this loop.
		if (Physics.CheckSphere(thisT.position, 2f))
		{
			foreach(Collider collider in Physics.OverlapSphere(thisT.position, 2f))
			{
				if (!collider.isTrigger && collider.gameObject != m_FromPlayer)
				{
					if(xmGameManager.Instance != null && xmGameManager.Instance.GetDamagedAction(collider.gameObject) != null)
    				{
                        xmGameManager.Instance.GetDamagedAction(collider.gameObject)(m_damageValue,(int)m_WeaponType);
    				}
				}
			}
		}
    }
    
    public override void AutoShotHit()
    {
        hit = true;
        if (target != null)
        {
            m_hitObject = target.GetComponent<Collider>();
        }
        ShowHitEffect();
        // Deferring the disable leaves target set, so MissileRoutine finishes its current step and
        // then leaves the loop through hit.
        Invoke("DisableGameObject",0f);
    }
    
    public override void Init(Vector3 pos, Quaternion rot, int damageValue)
	{
        if (hit) hit = false;
		thisT.position = pos;
		thisT.rotation = rot;
        target = null;
        m_hitObject = null;
        m_damageValue = damageValue;
    }

}

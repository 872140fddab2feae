/*
 * Fires a rocket that always flies straight for 10 units, whether or not target is set. On impact
 * or at the end of range it explodes, placing ExpolosionNormal and playing "explosion1" or
 * "explosion2". It then damages every non-trigger collider within 5 units except the shooter's
 * object, once per collider.
 */
using UnityEngine;

public class xmProjectileLauncher : xmProjectile
{
    public Transform TrailTransform;
    public GameObject Trail;
    
    private void OnEnable()
    {
        if (target != null)
        {
            StartCoroutine(StraightShoot(transform.forward,10f));
        }
        else
        {
            StartCoroutine(StraightShoot(transform.forward,10f));
        }
    }
    
    public override void ShowHitEffect()
    {
		Transform effect=null;
        effect = xmCacheManager.m_Instance.Get(CacheType.ExpolosionNormal).transform;
		
		if(m_audioCtrl)
        {
            m_audioCtrl.PlaySound("explosion" + Random.Range(1,3));
        }
		
		if(effect != null)
		{
			effect.position = thisT.position;
			effect.gameObject._SetActiveRecursively(true);
		}
		
		if (Physics.CheckSphere(thisT.position, 5f))
		{
			foreach(Collider collider in Physics.OverlapSphere(thisT.position, 5f))
			{
				if (!collider.isTrigger && collider.gameObject != m_FromPlayer)
				{
					if (xmGameManager.Instance.GetDamagedAction(collider.gameObject) != null)
    				{
                        xmGameManager.Instance.GetDamagedAction(collider.gameObject)(m_damageValue,(int)m_WeaponType);
    				}
				}
			}
		}
    }
    
}

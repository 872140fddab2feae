/*
 * Throwable projectile that flies to a target, to a position, or straight ahead. On impact it
 * spawns a cached explosion, plays a sound and damages every non-trigger collider within 2 units
 * except the shooter. Init resets position, rotation, target, hit object and damage, so nothing
 * from an earlier shot remains.
 */
using UnityEngine;

public class xmProjectileThrow : xmProjectile {
   
    private void OnEnable()
    {
		if(target != null)
		{
			StartCoroutine("MissileRoutine");
		}
		else if(targetPos != Vector3.zero)
		{
			StartCoroutine(MissileRoutine(targetPos));
		}
		else
		{
			StartCoroutine(StraightShoot(transform.forward, 10));
		}
    }


    public override void ShowHitEffect()
    {
        if (xmGameManager.Instance != null)
        {
        }
		Transform tf = null;
		if(m_hitObject != null)
		{
			// A hit object selects the ExpolosionNormal effect; a miss uses ExpolosionEffect.
			tf = xmCacheManager.m_Instance.Get(CacheType.ExpolosionNormal).transform;
		}
		else
		{
			tf = xmCacheManager.m_Instance.Get(CacheType.ExpolosionEffect).transform;
		}
        if (m_audioCtrl)
        {
            // Random.Range with ints excludes the upper bound, so this plays explosion1 or
            // explosion2.
            m_audioCtrl.PlaySound("explosion" + Random.Range(1, 3));
        }
        if (tf != null)
        {
            tf.position = thisT.position;
            tf.gameObject._SetActiveRecursively(true);	
        }

        if (Physics.CheckSphere(thisT.position, 2f))
        {
            foreach (Collider overlap in Physics.OverlapSphere(thisT.position, 2f))
            {
                if (!overlap.isTrigger && overlap.gameObject != m_FromPlayer)
                {
                    if (xmGameManager.Instance != null && xmGameManager.Instance.GetDamagedAction(overlap.gameObject) != null)
                        xmGameManager.Instance.GetDamagedAction(overlap.gameObject)(m_damageValue, (int)m_WeaponType);
                }
            }
        }
     }


    public override void Init(Vector3 pos, Quaternion rot,int damageValue)
    {
        if (hit)
        {
            hit = false;
        }

        thisT.position = pos;
        thisT.rotation = rot;
        target = null;
        m_hitObject = null;
        this.m_damageValue = damageValue;
    }
}

/*
 * Launches a freezing shot that homes on target if set, otherwise flies straight for 10 units. Its
 * hit handler does nothing when nothing was struck.
 */
using UnityEngine;

public class xmProjectileMagic : xmProjectile
{
    public enum E_xmProjectileType
    {
    	MagicFire,
    	MagicFroze
    }

    private void OnEnable()
    {
        if (target != null)
        {
            StartCoroutine("MissileRoutine");
        }
        else
        {
            StartCoroutine(StraightShoot(transform.forward,10f));
        }
    }
    
    public override void ShowHitEffect()
    {
        if (m_hitObject != null)
        {
            if (xmGameManager.Instance.GetDamagedAction(m_hitObject.gameObject) != null)
            {
                xmGameManager.Instance.GetDamagedAction(m_hitObject.gameObject)(m_damageValue,(int)m_WeaponType);
            }
			
            // With DontRequireReceiver, objects with no EventToFrozen handler ignore the message.
            m_hitObject.SendMessage("EventToFrozen",SendMessageOptions.DontRequireReceiver);
            Transform effect = xmCacheManager.m_Instance.Get(CacheType.FrozenEffect).transform;
            
            if (effect != null && m_hitObject != null)
            {
                effect.position = m_hitObject.transform.position;
                // The effect gets a random whole-degree yaw from 0 to 359.
                effect.localEulerAngles = new Vector3(0f, Random.Range(0, 360), 0f);
                effect.gameObject._SetActiveRecursively(true);
            }
        }
    }
}

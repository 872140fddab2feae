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
			
            m_hitObject.SendMessage("EventToFrozen",SendMessageOptions.DontRequireReceiver);
            Transform go = xmCacheManager.m_Instance.Get(CacheType.FrozenEffect).transform;
            
            if (go != null && m_hitObject != null)
            {
                go.position = m_hitObject.transform.position;
                go.localEulerAngles = new Vector3(0f, Random.Range(0, 360), 0f);
                go.gameObject._SetActiveRecursively(true);
            }
        }
    }
}

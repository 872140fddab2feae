/*
 * Waits frame by frame on a 2-unit overlap test at the spawn position. When the scan yields a
 * collider, it is stored in m_hitObject, distance is zeroed and hit is set. InitRef caches the
 * lightning bolt and the child particle system.
 */
using UnityEngine;
using System.Collections;

public class xmProjectileNormalTest : xmProjectile
{
	public LightningBolt m_LightBolt;
    private void OnEnable()
    {
        StartCoroutine(UpdateProjectile());
    }

    public override void InitRef()
    {
        m_LightBolt = GetComponent<LightningBolt>();
        m_ParticleSys = GetComponentInChildren<ParticleSystem>();
    }

    private IEnumerator UpdateProjectile()
    {
        // The position is read once, so the test stays at the spawn point even if the object
        // moves.
        Vector3 pos = transform.position;
        float radius = 2f;
        while (true)
        {
            if (Physics.CheckSphere(pos, radius))
            {
                Collider collider = null;
                bool canHit = false;
                foreach (Collider overlap in Physics.OverlapSphere(pos, radius))
                {
                    if (overlap.gameObject.layer == LayerMask.NameToLayer("Ground"))
                        continue;
                    // A collider is taken only when canHit is true for it; matching this
                    // projectile's own collider ends the scan without one.
                    if (!overlap.isTrigger && canHit)
                    {
                        if (overlap.GetComponent<Collider>() != gameObject.GetComponent<Collider>())
                        {
                            collider = overlap.GetComponent<Collider>();
                        }
                        break;
                    }
                }
                if (collider != null)
                {
                    
                    m_hitObject = collider;
                    distance = 0f;
                    break;
                }
            }
            yield return null;
        }
        HitEnemy();
    }


    private void HitEnemy()
    {
        hit = true;
    } 
}

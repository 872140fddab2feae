/*
 * With no target, the projectile flies out to targetPos along a curving path, then returns to the
 * transform it was fired from, hitting things on both legs. Each leg starts from a tilted rotation
 * and blends toward facing its goal as the remaining distance shrinks. Each frame an overlap check
 * picks the first hittable collider, and AutoShotHitNoDisable runs at most once per checkGap, so
 * the projectile keeps flying after contact. It is disabled once it gets back, or when the return
 * transform is gone.
 */
using UnityEngine;
using System.Collections;

public class xmProjectileMagicGear : xmProjectile {
	/// <summary>
	/// Time of the last damage call; because it starts at zero, the first contact deals damage as
	/// soon as the game has run longer than checkGap.
	/// </summary>
	private float checkTime;
	
	private float speed;
	private float randX = 0f;
	private float randY = 0f;
	/// <summary>
	/// Minimum seconds between damage calls while overlapping something.
	/// </summary>
	private float checkGap = .5f;
    /// <summary>
    /// Roll in degrees added to the starting rotation of each leg.
    /// </summary>
    private float randZ = 40f;

    private void OnEnable()
    {
		// With a target, the base homing routine runs by name; otherwise the out-and-back path
		// starts from m_FromPointT.
		if(target != null)
		{
			StartCoroutine("MissileRoutine");
		}
		else
		{
            StartCoroutine(MissileRoutineCricle(m_FromPointT));
		}
    }

    public override IEnumerator MissileRoutineCricle(Transform fromT) 
	{
		speed = 50f;
        thisT.LookAt(targetPos);
        // Tilt grows with distance up to maxShootAngle: with distance 10, maxShootRange 20 and
        // maxShootAngle 30 the angle is 15, giving pitch -15 after clamping to ±40, plus roll
        // randZ.
        float angle = Mathf.Min(1f, Vector3.Distance(thisT.position, targetPos) / maxShootRange) * maxShootAngle;
        thisT.rotation = thisT.rotation * Quaternion.Euler(Mathf.Clamp(-angle + randX, -40f, 40f), randY, randZ);

        Vector3 startPos = thisT.position;
        Quaternion iniRot = thisT.rotation;
        float currentDist = Vector3.Distance(thisT.position, targetPos);

        while (currentDist > .1f)
        {
            currentDist = Vector3.Distance(thisT.position, targetPos);	
			
			float totalDist = Vector3.Distance(startPos, targetPos);
            // invR runs from 0 at startPos to 1 at the goal, so the rotation blends from the
            // tilted start toward facing the target and the path bends in.
            float invR =  1f - currentDist / totalDist;
			
			Quaternion wantedRotation = Quaternion.LookRotation(targetPos - thisT.position);
			thisT.rotation = Quaternion.Lerp(iniRot, wantedRotation, invR);
			
			// Clamping the step to the remaining distance keeps the projectile from passing the
			// target; at 60 fps with modifier 1 a step is about 0.83 units.
			thisT.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime * missileSpeedModifier, currentDist));

            if (Physics.CheckSphere(thisT.position, 1f))
            {
                Collider collider = null;
                bool canHit = false;
                foreach (Collider overlap in Physics.OverlapSphere(thisT.position, 1f))
                {
                    // Ground never counts; player shots skip the shooter and the Hero layer, and
                    // other shots skip the Enemy layer.
                    if (overlap.gameObject.layer == LayerMask.NameToLayer("Ground"))
                        continue;
                    if (isFromPlayer)
                    {
                        if (overlap.gameObject != m_FromPlayer && overlap.gameObject.layer != LayerMask.NameToLayer("Hero"))
                        {
                            canHit = true;
                        }
                        else
                        {
                            canHit = false;
                        }
                    }
                    else
                    {
                        if (overlap.gameObject.layer != LayerMask.NameToLayer("Enemy"))
                        {
                            canHit = true;
                        }
                        else
                        {
                            canHit = false;
                        }
                    }
                    // The scan stops at the first non-trigger hittable collider; if that is this
                    // projectile's own collider, nothing is hit this frame.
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
                    // m_hitObject updates every frame, but damage is dealt at most once per
                    // checkGap.
                    if (Time.time > checkTime + checkGap)
                    {
                        AutoShotHitNoDisable();
                        checkTime = Time.time;
                    }
                }
            }

            yield return null;
        }
		
		
        // Without a transform to return to, the projectile ends at the target.
        if (fromT == null)
        {
            DisableGameObject();
            yield break;
        }
        startPos = thisT.position;
        currentDist = Vector3.Distance(thisT.position, fromT.position);
        thisT.LookAt(fromT.position);

        angle = Mathf.Min(1f, Vector3.Distance(thisT.position, targetPos) / maxShootRange) * maxShootAngle;
        thisT.rotation = thisT.rotation * Quaternion.Euler(Mathf.Clamp(-angle + randX, -40f, 40f), randY, randZ);

        startPos = thisT.position;
        iniRot = thisT.rotation;
        while (currentDist > 1f)
        {
			// Checked every frame because the return transform can be destroyed mid-flight.
			if(fromT == null)
			{
				DisableGameObject();
				yield break;
			}
			
			currentDist = Vector3.Distance(thisT.position, fromT.position);	
			
			float totalDist = Vector3.Distance(startPos, fromT.position);
            float invR =  1f - currentDist / totalDist;
			
			// Aims half a unit above the return transform; the leg ends within 1 unit of it.
			Quaternion wantedRotation = Quaternion.LookRotation(fromT.position + Vector3.up * .5f - thisT.position);
			thisT.rotation = Quaternion.Lerp(iniRot, wantedRotation, invR);
			
			thisT.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime * missileSpeedModifier, currentDist));

            if (Physics.CheckSphere(thisT.position, 1f))
            {
                Collider collider = null;
                bool canHit = false;
                foreach (Collider overlap in Physics.OverlapSphere(thisT.position, 1f))
                {
                    if (overlap.gameObject.layer == LayerMask.NameToLayer("Ground"))
                        continue;
                    if (isFromPlayer)
                    {
                        if (overlap.gameObject != m_FromPlayer && overlap.gameObject.layer != LayerMask.NameToLayer("Hero"))
                        {
                            canHit = true;
                        }
                        else
                        {
                            canHit = false;
                        }
                    }
                    else
                    {
                        if (overlap.gameObject.layer != LayerMask.NameToLayer("Enemy"))
                        {
                            canHit = true;
                        }
                        else
                        {
                            canHit = false;
                        }
                    }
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
                    if (Time.time > checkTime + checkGap)
                    {
                        AutoShotHitNoDisable();
                        checkTime = Time.time;
                    }
                }
            }

            yield return null;
        }
		
		DisableGameObject();
	}
}

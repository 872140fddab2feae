/*
 * Moves a reusable projectile and settles what it hits. The caller runs an Init overload, sets
 * target, targetPos or isFromPlayer, then activates the object. Each subclass's OnEnable then
 * starts one path: MissileRoutine homes on target, MissileRoutine(Vector3) arcs to a point, and
 * StraightShoot flies forward. Those paths end in AutoShotHit or HandShotHit, which set hit and
 * call ShowHitEffect to apply damage and place a cached effect. Deactivation follows through
 * _SetActiveRecursively(false), and OnDisable resets per-shot fields.
 */
using UnityEngine;
using System.Collections;

public class xmProjectile :MonoBehaviour 
{
	public GameObject GameObject;
	public Transform thisT;
	
	[System.Serializable]
	public class InitSettings {
		public int Damage;
        public WeaponType m_WeaponType;
        public float Speed = 10f;

		public InitSettings(){}

        public InitSettings(InitSettings inSettings)
        {
            Damage = inSettings.Damage;
            Speed = inSettings.Speed;
            m_WeaponType = inSettings.m_WeaponType;
        }
    }

	public InitSettings Settings;
	public xmAudioCtrl m_audioCtrl;
    public Transform target;
    public Vector3 targetPos;
    public bool hit;
    public int m_damageValue;
    public GameObject m_FromPlayer;
    protected Transform m_FromPointT;
    protected WeaponType m_WeaponType;
    
    public ParticleSystem m_ParticleSys;
    
    public Collider m_hitObject;
    /// <summary>
    /// A full 20-degree launch tilt applies at maxShootRange (10 units) or beyond. Homing moves at
    /// 0.4 of Settings.Speed.
    /// </summary>
    protected float maxShootRange = 10f;
    protected float maxShootAngle = 20f;
    public float distance = 10f;
    public bool isFromPlayer = true;
    protected float missileSpeedModifier = 0.4f;
    LayerMask playerMask = 1 << 8;
    LayerMask heroMask = 1 << 9;
    LayerMask enemyMask = 1 << 10;
    
    
    void Awake()
    {
        thisT = transform;
        m_audioCtrl = GetComponent<xmAudioCtrl>();
        GameObject = gameObject;
        // This replaces any Inspector value. InitRef runs last, so overrides can use the cached
        // references.
        Settings.Speed = 20f;
        InitRef();
    }
    
    public virtual void InitRef(){}
    
    /// <summary>
    /// isFromPlayer returns to false, not its initial true, so player shots must set it on every
    /// launch. targetPos is not cleared.
    /// </summary>
    void OnDisable()
    {
        distance = 10f;
        hit = false;
        isFromPlayer = false;
        m_FromPlayer = null;
    }
    
    /// <summary>
    /// Each overload clears hit, target and m_hitObject. Subclass OnEnable reads target, so set it
    /// after Init and before activating the object.
    /// </summary>
    public virtual void Init(Vector3 pos, Quaternion rot, int damageValue)
	{
        if (hit) hit = false;
		thisT.position = pos;
		thisT.rotation = rot;
        target = null;
        m_hitObject = null;
        m_damageValue = damageValue;
    }
    
    public virtual void Init(Vector3 pos, Vector3 eulerAngle, int damageValue,float cDistance)
	{
        if (hit) hit = false;
		thisT.position = pos;
		thisT.localEulerAngles = eulerAngle;
        target = null;
        m_hitObject = null;
        distance = cDistance;
        m_damageValue = damageValue;
    }
    
    public virtual void Init(Transform fromPoint,Vector3 pos, Quaternion rot, int damageValue)
	{
        if (hit) hit = false;
		thisT.position = pos;
		thisT.rotation = rot;
        target = null;
        m_hitObject = null;
        m_damageValue = damageValue;
        m_FromPointT = fromPoint;
    }
    
    /// <summary>
    /// Only this overload writes targetPos; the others keep its earlier value.
    /// </summary>
    public virtual void Init(WeaponType weapontype, Vector3 pos,Vector3 targetpos, Quaternion rot, int damageValue)
	{
        if (hit) hit = false;
		thisT.position = pos;
		thisT.rotation = rot;
        target = null;
        targetPos = targetpos;
        m_hitObject = null;
        m_damageValue = damageValue;
        m_WeaponType = weapontype;
    }
    
    public virtual void Init(WeaponType weapontype,Vector3 pos,Quaternion rot, int damageValue, float cDistance)
	{
        if (hit) hit = false;
		thisT.position = pos;
		thisT.rotation = rot;
        distance = cDistance;
        target = null;
        m_hitObject = null;
        m_damageValue = damageValue;
        m_WeaponType = weapontype;
    }
    
    public virtual void ProjectileUpdate()
	{
		if(hit) return;
		
        // The z scale grows back to 1 at 8 per second, so 0 reaches 1 in 0.125 s. Mathf.Min lands
        // exactly on 1, which stops the growth.
        if(transform.localScale.z != 1)
        {
            thisT.localScale = new Vector3(1f, 1f, Mathf.Min(1f, thisT.localScale.z + Time.deltaTime * 8f)); 
        }
        
        Vector3 fwd = thisT.position + thisT.forward * Settings.Speed * Time.deltaTime;      
		thisT.position = fwd;
	}
	
	public virtual IEnumerator MissileRoutineCricle(Transform fromT)
	{
    	yield return null;
    }
    
    public virtual IEnumerator MissileRoutine()
	{
		// randX lies between -20 and -5, so the extra pitch always tilts the nose up. randY and
		// randZ add sideways spread.
		float randX = Random.Range(-maxShootAngle, -5);
		float randY = Random.Range(-30f,30f);
		float randZ = Random.Range(-10f,10f);
    	
    	thisT.LookAt(target.position);
    	// A target 5 units away gives angle 10. With randX -12, the pitch is clamp(-22, -40, 40) =
    	// -22.
    	float angle = Mathf.Min(1, Vector3.Distance(thisT.position, target.position) / maxShootRange) * maxShootAngle;
    	thisT.rotation = thisT.rotation * Quaternion.Euler(Mathf.Clamp(-angle + randX, -40f, 40f), randY, randZ); 
    	
    	Vector3 startPos = thisT.position;
    	Quaternion iniRot = thisT.rotation;
    	
    	while (!hit && target != null)
    	{
            if (!target.gameObject.activeSelf)
            {
                //fix when shooting and target move or dead
                AutoShotHit();
            }
            // AutoShotHit clears target through DisableGameObject, so this check ends the
            // coroutine right after a deactivated-target hit. It also catches a destroyed target.
            if (target == null)
            {
                target = null;
                gameObject._SetActiveRecursively(false);
                yield break;
            }
            float currentDist= Vector3.Distance(thisT.position, target.position);
            // Within 0.25 units counts as a hit. target is then null, and the else branch breaks
            // out.
            if (currentDist < 0.25 && !hit)
            {
                AutoShotHit();
            }

            if (target != null)
            {
                float totalDist = Vector3.Distance(startPos, target.position);
                // invR is the fraction already covered: total 10 and current 4 give 0.6.
                // Quaternion.Lerp clamps it to 0..1, so the heading blends from the launch tilt to
                // the direct line.
                float invR = 1 - currentDist / totalDist;
                Quaternion wantedRotation = Quaternion.LookRotation(target.position - thisT.position);
                thisT.rotation = Quaternion.Lerp(iniRot, wantedRotation, invR);
                // Capping the step at currentDist prevents passing the target. At Speed 20 this
                // moves 8 units per second.
                thisT.Translate(Vector3.forward * Mathf.Min(Settings.Speed * Time.deltaTime * missileSpeedModifier, currentDist));
            }
            else
            {
                break;
            }
            yield return null;
    	}
    }
    
    /// <summary>
    /// This version has a fixed -30 extra pitch and no spread. With no target, it loops until hit
    /// is set, either on reaching the point or on touching a collider within 1 unit. At 10 units or
    /// more, -20 + -30 is clamped to -40.
    /// </summary>
    public virtual IEnumerator MissileRoutine(Vector3 targetPos)
	{
        float randX = -30f;
        float randY = 0f;
        float randZ = 0f;
    	
    	thisT.LookAt(targetPos);
    	float angle = Mathf.Min(1, Vector3.Distance(thisT.position, targetPos) / maxShootRange) * maxShootAngle;
    	thisT.rotation = thisT.rotation * Quaternion.Euler(Mathf.Clamp(-angle + randX, -40f, 40f), randY, randZ); 
    	
    	Vector3 startPos = thisT.position;
    	Quaternion iniRot = thisT.rotation;
    	while (!hit)
    	{
            float currentDist = Vector3.Distance(thisT.position, targetPos);
            if (currentDist < 0.25 && !hit)
            {
                AutoShotHit();
            }

            float totalDist = Vector3.Distance(startPos, targetPos);
            float invR = 1 - currentDist / totalDist;
            Quaternion wantedRotation = Quaternion.LookRotation(targetPos - thisT.position);
            thisT.rotation = Quaternion.Lerp(iniRot, wantedRotation, invR);
            thisT.Translate(Vector3.forward * Mathf.Min(Settings.Speed * Time.deltaTime * missileSpeedModifier, currentDist));

            if (Physics.CheckSphere(thisT.position, 1f))
            {
                Collider collider = null;
                bool canHit = false;
                foreach (Collider overlap in Physics.OverlapSphere(thisT.position, 1f))
                {
                	// Ground is always skipped. Player shots also skip the shooter and the Hero
                	// layer; other shots skip only the Enemy layer.
                	if(overlap.gameObject.layer == LayerMask.NameToLayer("Ground"))
                	{
                		continue;
                	}
                	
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
                    // The first eligible non-trigger collider stops the scan. If it is this
                    // projectile's own collider, collider stays null and nothing is hit this
                    // frame.
                    if (!overlap.isTrigger && canHit)
                    {
                        if(overlap.GetComponent<Collider>() != gameObject.GetComponent<Collider>())
                        {
                            collider = overlap.GetComponent<Collider>();
                        }
                        break;
                    }
                }
                if (collider != null)
                {
                    m_hitObject = collider;
                    AutoShotHit();
                }            
            }
            yield return null;
        }
    }
    
    /// <summary>
    /// Moves at a fixed 20 units per second, ignoring Settings.Speed and the passed velocity, so 10
    /// units take 0.5 s. HandShotHit runs even when the range simply runs out.
    /// </summary>
    public virtual IEnumerator StraightShoot(Vector3 velocity, float distance)
	{
        Vector3 start = transform.position;
        int speed = 20;
        velocity = transform.forward;
        float radius = 0.5f;

        int WallMask = 1 << 13;
        Collider hitWall = null;
        Vector3 hitPoint = Vector3.zero;
        
        // For Player and enemy projectile
        while (distance > 0)
        {
            Vector3 pos = transform.position;
            // The overlap test is made at ground height y = 0.
            pos.y = 0f;
            if (Physics.CheckSphere(pos, radius))
            {
                Collider collider = null;
                bool canHit = false;

                foreach (Collider overlap in Physics.OverlapSphere(pos, radius))
                {
                	if(overlap.gameObject.layer == LayerMask.NameToLayer("Ground"))
                	{
                		continue;
                	}
                	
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
                        if(overlap.GetComponent<Collider>() != gameObject.GetComponent<Collider>())
                        {
                            collider = overlap.GetComponent<Collider>();
                        }
                        break;
                    }
                }
                if (collider != null)
                {
                    m_hitObject = collider;
                    // Zeroing distance ends the loop after this frame's move.
                    distance = 0f;
                }
            }
            else
            {
                // This branch runs only when nothing overlaps. A 2-unit ray on layer 13 remembers
                // the last non-trigger wall point. Once the ray stops hitting, the projectile
                // snaps to that point. This local hit shadows the field.
                RaycastHit hit;
                if (Physics.Raycast(transform.position, velocity.normalized, out hit, 2f, WallMask))
                {
                    if (!hit.collider.isTrigger)
                    {
                        hitWall = hit.collider;
                        hitPoint = hit.point;
                    }
                }
                else if (hitWall != null)
                {
                    transform.position = hitPoint;
                    break;
                }
            }
            distance -= speed * Time.deltaTime;
            transform.localPosition += velocity * speed * Time.deltaTime;
            yield return 0;
        }

        HandShotHit();
    }
    
    
    /// <summary>
    /// Unlike AutoShotHit, it never uses target's collider, and it clears m_hitObject afterwards.
    /// </summary>
    public void HandShotHit()
    {
            hit = true;
            ShowHitEffect();
            m_hitObject = null;
            target = null;
            GameObject._SetActiveRecursively(false);        
    }
    
    public virtual void AutoShotHit()
    {
            hit = true;
            if (target != null)
            {
                // A live target's collider replaces any collider found by overlap.
                m_hitObject = target.GetComponent<Collider>();
            }
            ShowHitEffect();
            DisableGameObject();
    }
    
    public virtual void AutoShotHitNoDisable()
    {
            hit = true;
            if (target != null)
            {
                m_hitObject = target.GetComponent<Collider>();
            }
            ShowHitEffect();
    }
    
    protected void DisableGameObject()
    {
    	target = null;
        GameObject._SetActiveRecursively(false);  
    }
    
    /// <summary>
    /// Each call moves Speed*deltaTime of the remaining gap, for example 20 * 0.02 = 0.4 of it, so
    /// the projectile eases in. A share above 1 carries it past target.
    /// </summary>
    public virtual void ProjectileBallUpdate(Vector3 target)
	{
		if(hit) return;
        Vector3 iMove = target - thisT.position;
        Vector3 fwd = thisT.position + iMove * Settings.Speed * Time.deltaTime;
        thisT.LookAt(target);
		thisT.position = fwd;
	}
	
	
	public virtual void ShowHitEffect()
	{
		// The delegate xmGameManager returns for the object is called with the damage and the
		// weapon type as an int. Enemy and Player layers get AttackEffect, others HitEffectWhite,
		// placed on the nearest bounds point.
		if(m_hitObject != null && m_hitObject.gameObject.activeSelf)
		{
            if (xmGameManager.Instance.GetDamagedAction(m_hitObject.gameObject) != null)
            {
                xmGameManager.Instance.GetDamagedAction(m_hitObject.gameObject)(m_damageValue,(int)m_WeaponType);
            }
			
			Transform effect = null;
			if(m_hitObject.gameObject.layer == LayerMask.NameToLayer("Enemy")
                || m_hitObject.gameObject.layer == LayerMask.NameToLayer("Player"))
			{
				effect = xmCacheManager.m_Instance.Get(CacheType.AttackEffect).transform;
			}
			else
			{
				effect = xmCacheManager.m_Instance.Get(CacheType.HitEffectWhite).transform;
			}
			
            if (effect != null && m_hitObject != null)
            {
                effect.position = m_hitObject.ClosestPointOnBounds(thisT.position);
                effect.gameObject._SetActiveRecursively(true);
            }
		}
	}
    
    /// <summary>
    /// Every 0.5 s the position is compared with the last sample; an unchanged position disables
    /// the projectile.
    /// </summary>
    private float recordTime;
    private float checkGap = 0.5f;
    private Vector3 oldPos = Vector3.zero;
    void Update()
    {
        if (Time.time > recordTime + checkGap)
        {
            if (thisT.position == oldPos)
            {
                DisableGameObject();
            }
            else
            {
                recordTime = Time.time;
                oldPos = thisT.position;
            }
        }
    }
    
}

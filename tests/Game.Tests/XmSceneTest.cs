using System;
using UnityEngine;

// Base of the xm game's tests: what a level scene holds, the game manager and the pool of
// effects and monsters, with helpers that set up monsters and projectiles as the game does.
public abstract class XmSceneTest : EngineTest
{
    protected readonly xmGameManager manager;
    protected readonly xmCacheManager pool;

    protected XmSceneTest()
    {
        manager = new GameObject("GameManager").AddComponent<xmGameManager>();
        pool = new GameObject("CacheManager").AddComponent<xmCacheManager>();
        AddToPool(CacheType.AttackEffect, 0, typeof(csParticleDisable));
        AddToPool(CacheType.HitEffectWhite, 0, typeof(csParticleDisable));
        AddToPool(CacheType.ExpolosionNormal, 0, typeof(xmWillDisabledObj));
        AddToPool(CacheType.ExpolosionEffect, 0, typeof(xmWillDisabledObj));
        AddToPool(CacheType.FrozenEffect, 0, typeof(xmWillDisabledObj));
        for (int kind = 0; kind < 3; kind++)
            AddToPool(CacheType.MonsterNormal, kind, typeof(xmMstBase), typeof(BoxCollider)).layer = LayerMask.NameToLayer("Enemy");
    }

    // A prefab: an inactive object that holds the components.
    protected static GameObject Prefab(string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        foreach (Type t in components)
            go.AddComponent(t);
        return go;
    }

    GameObject AddToPool(CacheType type, int kind, params Type[] components)
    {
        GameObject prefab = Prefab(type + "" + kind, components);
        pool.m_items.Add(new xmCacheManager.CacheItem { m_type = type, m_kind = kind, m_prefab = prefab });
        return prefab;
    }

    // The pooled objects of a type that are in use (active).
    protected int Shown(CacheType type, int kind = 0)
    {
        return pool.m_items.Find(i => i.m_type == type && i.m_kind == kind).m_objects.FindAll(go => go.activeSelf).Count;
    }

    // A monster out of the pool, spawned at a point, as xmSpawnManagerbase does.
    protected xmMstBase Monster(Vector3 position)
    {
        GameObject go = pool.Get(CacheType.MonsterNormal, 0);
        go.transform.position = position;
        xmMstBase mst = go.GetComponent<xmMstBase>();
        manager.m_currentMstList.Add(mst);
        go.SetActive(true);
        mst.Init();
        mst.Spawned();
        return mst;
    }

    // A projectile as a weapon holds it: awake, waiting inactive in its pool.
    protected static T Projectile<T>() where T : xmProjectile
    {
        GameObject go = Prefab(typeof(T).Name, typeof(T));
        go.SetActive(true);
        go.SetActive(false);
        return go.GetComponent<T>();
    }

    // The player who shoots, on the Player layer.
    protected static GameObject Player(Vector3 position)
    {
        var player = new GameObject("Player", typeof(BoxCollider));
        player.layer = LayerMask.NameToLayer("Player");
        player.transform.position = position;
        return player;
    }
}

using UnityEngine;
using System.Collections.Generic;

// The pool of effects and monsters: each kind is made from its prefab when none is free, and
// waits inactive; an object is free again once it is inactive.
public class xmCacheManager : MonoBehaviour
{
    [System.Serializable]
    public class CacheItem
    {
        public CacheType m_type;
        public int m_kind;
        public GameObject m_prefab;
        public List<GameObject> m_objects = new List<GameObject>();
    }

    public static xmCacheManager m_Instance;
    public List<CacheItem> m_items = new List<CacheItem>();

    void Awake()
    {
        if (m_Instance == null)
            m_Instance = this;
    }

    public GameObject Get(CacheType type)
    {
        return Get(type, 0);
    }

    // A free inactive object of that type and kind; null if the pool has no prefab for it.
    public GameObject Get(CacheType type, int kind)
    {
        CacheItem item = m_items.Find(i => i.m_type == type && i.m_kind == kind);
        if (item == null)
            return null;
        foreach (GameObject go in item.m_objects)
        {
            if (!go.activeSelf)
                return go;
        }
        GameObject created = Instantiate(item.m_prefab);
        // Awake once, as an instance of an active prefab, then wait.
        created.SetActive(true);
        created.SetActive(false);
        item.m_objects.Add(created);
        return created;
    }
}

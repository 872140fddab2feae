using UnityEngine;

// A monster, taken from xmCacheManager's pool by xmSpawnManagerbase: it takes damage once it has
// spawned, and at no health leaves the list of monsters alive and goes back to the pool.
public class xmMstBase : MonoBehaviour
{
    public int m_MaxHealth = 100;
    public int m_Health;
    public bool m_isAlive;
    public bool m_isFrozen;

    // Made new after it comes out of the pool.
    public void Init()
    {
        m_Health = m_MaxHealth;
        m_isFrozen = false;
    }

    public void Spawned()
    {
        m_isAlive = true;
    }

    public void Damaged(int damageValue, int weaponType)
    {
        if (!m_isAlive)
            return;
        m_Health -= damageValue;
        if (m_Health <= 0)
        {
            m_isAlive = false;
            xmGameManager.Instance.m_currentMstList.Remove(this);
            gameObject._SetActiveRecursively(false);
        }
    }

    // A magic hit freezes it while the frozen effect shows (3 s).
    void EventToFrozen()
    {
        m_isFrozen = true;
        CancelInvoke("Unfreeze");
        Invoke("Unfreeze", 3f);
    }

    void Unfreeze()
    {
        m_isFrozen = false;
    }
}

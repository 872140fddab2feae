/*
 * Holds one hero's stats as a plain object, not a Unity component. The constructor and SetData
 * both load the full stat set and start health at its maximum. After that, only health, move speed
 * and level change, through SetHealth, ReduceHealth, SetSpeed and AddHeroLevel. Every other stat
 * stays read-only until SetData is called again.
 */
using UnityEngine;

public class HeroInfo
{
    /// <summary>
    /// This is the only public field, so it can be reassigned directly without going through
    /// SetData.
    /// </summary>
    public EHeroType m_HeroType;            //英雄類型
    private string m_Name;             //名字
    private int m_Talent;              //英雄天賦
    private float m_AtkDamage;           //攻擊力
    /// <summary>
    /// Current health. MaxHealth keeps the loaded value, so a hero loaded with 100 starts at Health
    /// 100 and MaxHealth 100.
    /// </summary>
    private int m_Health;              //英雄現有健康值
    private int m_MaxHealth;           //血量上限

    private float m_Armor;             //防禦力
    private float m_MoveSpeed;            //移動力
    private float m_MinAtkRange;           //最小攻擊距離
    private float m_MaxAtkRange;           //最大攻擊距離
    private float m_ChangeTime;            //切換冷卻時間

    private float m_ScoreAddition;         //英雄加成
    private float m_CoinAddition;          //金錢加成        
    /// <summary>
    /// Neither the constructor nor SetData sets this, so it starts at 0 and changes only through
    /// AddHeroLevel.
    /// </summary>
    private int m_HeroLevel;           //英雄等級

    /// <summary>
    /// The health argument fills both current and maximum health, so a newly built hero starts at
    /// full health.
    /// </summary>
    public HeroInfo(EHeroType type, string nameid, int talent, float atkDamge, int health,
                   float armor, float movespeed, float minAtkRange, float maxAtkRange,
                   float changeTime, float scoreAddition, float coinAddition)
    {
        m_HeroType = type;
        m_Name = nameid;
        m_Talent = talent;
        m_Health = health;
        m_MaxHealth = health;
        m_Armor = armor;
        m_MoveSpeed = movespeed;
        m_AtkDamage = atkDamge;
        m_MinAtkRange = minAtkRange;
        m_MaxAtkRange = maxAtkRange;
        m_ChangeTime = changeTime;
        m_ScoreAddition = scoreAddition;
        m_CoinAddition = coinAddition;
    }

    //Get Set


    public int HeroLevel
    {
        get
        {
            return m_HeroLevel;
        }
    }

    /// <summary>
    /// Raises the level by one with no upper bound, so three calls on a new hero give level 3.
    /// </summary>
    public void AddHeroLevel()
    {
        m_HeroLevel = m_HeroLevel + 1;
    }

    public string Name
    {
        get
        {
            return m_Name;
        }
    }

    public int Talent
    {
        get
        {
            return m_Talent;
        }
    }

    public float AtkDamage
    {
        get
        {
            return m_AtkDamage;
        }
    }

    public int Health
    {
        get
        {
            return m_Health;
        }
    }

    public int MaxHealth
    {
        get
        {
            return m_MaxHealth;
        }
    }

    /// <summary>
    /// Sets health directly, with no clamping against zero or MaxHealth.
    /// </summary>
    public void SetHealth(int health)
    {
        this.m_Health = health;
    }

    /// <summary>
    /// Subtracts with no floor: Health 10 minus 25 leaves -15, so callers that test for death must
    /// check for zero or less. A negative count raises health instead.
    /// </summary>
    public void ReduceHealth(int count)
    {
        this.m_Health = this.m_Health - count;
    }

    public float Armor
    {
        get
        {
            return m_Armor;
        }
    }

    public float MoveSpeed
    {
        get
        {
            return m_MoveSpeed;
        }
    }

    /// <summary>
    /// Replaces the move speed and keeps no earlier value, so restoring it takes SetData or another
    /// SetSpeed call.
    /// </summary>
    public void SetSpeed(float speed)
    {
        this.m_MoveSpeed = speed;
    }

    public float MinAtkRange
    {
        get
        {
            return m_MinAtkRange;
        }
    }

    public float MaxAtkRange
    {
        get
        {
            return m_MaxAtkRange;
        }
    }

    public float ChangeTime
    {
        get
        {
            return m_ChangeTime;
        }
    }

    public float ScoreAddition
    {
        get
        {
            return m_ScoreAddition;
        }
    }

    public float CoinAddition
    {
        get
        {
            return m_CoinAddition;
        }
    }

    /// <summary>
    /// Reloads every stat in place, as the constructor does, and refills health to the new maximum.
    /// The hero level is left unchanged.
    /// </summary>
    public void SetData(EHeroType type, string nameid, int talent, float atkDamge, int health,
                  float armor, float movespeed, float minAtkRange, float maxAtkRange,
                  float changeTime, float scoreAddition, float coinAddition)
    {
        m_HeroType = type;
        this.m_Name = nameid;
        m_Talent = talent;
        this.m_Health = health;
        m_MaxHealth = health;
        m_Armor = armor;
        this.m_MoveSpeed = movespeed;
        m_AtkDamage = atkDamge;
        m_MinAtkRange = minAtkRange;
        m_MaxAtkRange = maxAtkRange;
        m_ChangeTime = changeTime;
        m_ScoreAddition = scoreAddition;
        m_CoinAddition = coinAddition;
    }
}

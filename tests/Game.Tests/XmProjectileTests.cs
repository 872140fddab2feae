/*
 * Fires each kind of projectile at monsters taken from the scene's pool and checks damage,
 * deactivation and the pooled effects. A projectile comes out of Projectile<T> inactive; Init
 * places it and sets its damage, Fire marks it as the player's and activates it, and Engine.Run
 * lets it fly. Monsters start at 100 health, so each health assertion is 100 minus the damage
 * passed to Init. Shown counts the active objects of an effect's pool entry, one per hit or blast.
 */
using UnityEngine;
using Xunit;

// Projectiles (job C2): armed with Init, enabled, they fly, hit what the physics finds, deal
// damage through xmGameManager and show the pooled hit effect.
public class XmProjectileTests : XmSceneTest
{
    static void Fire(xmProjectile shot, GameObject player)
    {
        // The source fields are set before SetActive so that they are already in place when
        // activation starts the shot.
        shot.isFromPlayer = true;
        shot.m_FromPlayer = player;
        shot.gameObject.SetActive(true);
    }

    [Fact]
    public void StraightShotHitsTheMonsterAheadDamagesItAndShowsTheHitEffect()
    {
        GameObject player = Player(Vector3.zero);
        xmMstBase monster = Monster(new Vector3(0f, 0f, 5f));
        var shot = Projectile<xmProjectileNormal>();
        shot.Init(new Vector3(0f, 0.5f, 0f), Quaternion.identity, 30);
        Fire(shot, player);
        Engine.Run(0.5f);
        Assert.Equal(70, monster.m_Health);
        Assert.False(shot.gameObject.activeSelf);
        Assert.Equal(1, Shown(CacheType.AttackEffect));

        // A wall on layer 13 (clear of the ground-level check) stops a shot; the monster behind is spared.
        var wall = new GameObject("Wall", typeof(BoxCollider));
        wall.layer = 13;
        wall.transform.position = new Vector3(10f, 2f, 5f);
        // The box spans y 0.75 to 3.25 and x 8 to 12, so a shot at height 1 along x 10 meets its
        // front face at z 4.75, short of the monster at z 8.
        wall.GetComponent<BoxCollider>().size = new Vector3(4f, 2.5f, 0.5f);
        xmMstBase behind = Monster(new Vector3(10f, 0f, 8f));
        var walled = Projectile<xmProjectileNormal>();
        walled.Init(new Vector3(10f, 1f, 0f), Quaternion.identity, 30);
        Fire(walled, player);
        Engine.Run(1f);
        Assert.Equal(100, behind.m_Health);
        Assert.True(walled.transform.position.z < 6f);
    }

    [Fact]
    public void HomingShotFollowsItsTargetAndKillsIt()
    {
        GameObject player = Player(Vector3.zero);
        xmMstBase monster = Monster(new Vector3(4f, 0f, 3f));
        var shot = Projectile<xmProjectileArrow>();
        // Damage 100 equals the monster's full health, so one homing hit deactivates it and
        // removes it from the manager's list, even though it stands off the shot's straight path.
        shot.Init(new Vector3(0f, 0.5f, 0f), Quaternion.identity, 100);
        shot.target = monster.transform;
        Fire(shot, player);
        Engine.Run(2f);
        Assert.False(monster.gameObject.activeSelf);
        Assert.Empty(manager.m_currentMstList);
        Assert.False(shot.gameObject.activeSelf);
    }

    [Fact]
    public void GrenadeLobbedAtAPointDamagesEveryoneAroundButTheThrower()
    {
        GameObject player = Player(Vector3.zero);
        xmMstBase first = Monster(new Vector3(0f, 0f, 6f));
        xmMstBase second = Monster(new Vector3(1.5f, 0f, 6f));
        xmMstBase far = Monster(new Vector3(0f, 0f, 12f));
        var grenade = Projectile<xmProjectileGrenade>();
        // The blast centre is the point (0,0,6): first is 0 away, second 1.5 and far 6, so only
        // the first two take the 40 damage, going from 100 to 60.
        grenade.Init(default(WeaponType), new Vector3(0f, 1f, 0f), new Vector3(0f, 0f, 6f), Quaternion.identity, 40);
        Fire(grenade, player);
        Engine.Run(2f);
        Assert.Equal(60, first.m_Health);
        Assert.Equal(60, second.m_Health);
        Assert.Equal(100, far.m_Health);
        Assert.Equal(1, Shown(CacheType.ExpolosionNormal));
        Assert.False(grenade.gameObject.activeSelf);
    }

    [Fact]
    public void LauncherRocketExplodesAtTheEndOfItsRangeWithoutAHit()
    {
        GameObject player = Player(Vector3.zero);
        // The monster stands 4 units to the side of the flight line along z, so no direct hit is
        // possible and its 25 damage can only come from the blast at the end of the rocket's
        // range.
        xmMstBase near = Monster(new Vector3(4f, 0f, 10.5f));
        var rocket = Projectile<xmProjectileLauncher>();
        rocket.Init(new Vector3(0f, 0.5f, 0f), Quaternion.identity, 25);
        Fire(rocket, player);
        Engine.Run(1f);
        Assert.Equal(75, near.m_Health);
        Assert.Equal(1, Shown(CacheType.ExpolosionNormal));
    }

    [Fact]
    public void MagicShotFreezesTheMonsterItHits()
    {
        GameObject player = Player(Vector3.zero);
        xmMstBase monster = Monster(new Vector3(0f, 0f, 4f));
        var shot = Projectile<xmProjectileMagic>();
        shot.Init(new Vector3(0f, 0.5f, 0f), Quaternion.identity, 10);
        Fire(shot, player);
        Engine.Run(0.5f);
        Assert.Equal(90, monster.m_Health);
        Assert.True(monster.m_isFrozen);
        Assert.Equal(1, Shown(CacheType.FrozenEffect));
        // The freeze outlasts the first half second but ends within the next three seconds.
        Engine.Run(3f);
        Assert.False(monster.m_isFrozen);
    }

    [Fact]
    public void MagicGearFliesOutHitsOnTheWayAndComesBackToTheThrower()
    {
        GameObject player = Player(Vector3.zero);
        xmMstBase monster = Monster(new Vector3(0f, 0f, 4f));
        Engine.Run(1f);
        var gear = Projectile<xmProjectileMagicGear>();
        // Init takes the player's transform as the point the gear comes back to after reaching
        // targetPos.
        gear.Init(player.transform, new Vector3(0f, 0.5f, 0f), Quaternion.identity, 20);
        gear.targetPos = new Vector3(0f, 0.5f, 8f);
        Fire(gear, player);
        Engine.Run(0.4f);
        Assert.True(gear.transform.position.z > 4f);
        Assert.True(monster.m_Health < 100);
        Engine.Run(1.5f);
        Assert.False(gear.gameObject.activeSelf);
        // By 1.9 s the gear has gone out toward z 8, come back, and been put away within 1.5 units
        // of the player.
        Assert.True(Vector3.Distance(gear.transform.position, player.transform.position) < 1.5f);

        // With no launch point to come back to, the gear is put away at the end of its way out.
        var lost = Projectile<xmProjectileMagicGear>();
        lost.Init(null, new Vector3(10f, 0.5f, 0f), Quaternion.identity, 20);
        lost.targetPos = new Vector3(10f, 0.5f, 8f);
        Fire(lost, player);
        Engine.Run(0.6f);
        Assert.False(lost.gameObject.activeSelf);
        // Empty output shows that the missing return point is handled without any logged error.
        Assert.Empty(Engine.Output);
    }

    [Fact]
    public void EnemyShotPassesEnemiesAndHitsThePlayer()
    {
        GameObject player = Player(new Vector3(0f, 0f, 6f));
        xmMstBase shooter = Monster(Vector3.zero);
        xmMstBase other = Monster(new Vector3(0f, 0f, 3f));
        var shot = Projectile<xmProjectileNormal>();
        shot.Init(new Vector3(0f, 0.5f, 1f), Quaternion.identity, 30);
        // Activated without Fire, the shot is not marked as the player's, so it passes the monster
        // at z 3 and stops at the player at z 6.
        shot.gameObject.SetActive(true);
        Engine.Run(0.5f);
        Assert.Equal(100, other.m_Health);
        Assert.False(shot.gameObject.activeSelf);
        Assert.Equal(1, Shown(CacheType.AttackEffect));
    }

    [Fact]
    public void AProjectileThatStopsMovingIsPutAway()
    {
        var bolt = Projectile<xmProjectileNormalTest>();
        bolt.Init(new Vector3(2f, 0f, 2f), Quaternion.identity, 10);
        bolt.gameObject.SetActive(true);
        Engine.Run(0.3f);
        Assert.True(bolt.gameObject.activeSelf);
        Engine.Run(1f);
        Assert.False(bolt.gameObject.activeSelf);
    }
}

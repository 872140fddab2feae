// The kinds of objects that xmCacheManager keeps in its pool.
public enum CacheType
{
    AttackEffect,
    HitEffectWhite,
    ExpolosionNormal,
    ExpolosionEffect,
    FrozenEffect,
    MonsterNormal
}

// The kind of a monster: its number in the spawn table and in xmCacheManager's pool. The code
// names none of its values.
public enum EnemyType
{
}

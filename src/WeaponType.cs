// The weapon a projectile comes from, handed to the damage action as a number. The code names
// none of its values.
public enum WeaponType
{
}

using UnityEngine;

// The lightning visual on a lightning projectile (xmProjectileNormalTest looks it up).
public class LightningBolt : MonoBehaviour
{
}

/*
 * What a bullet reports when it hits something; the bullets pass BasicBulletHitInfo, and
 * listeners of the hit event cast it back to that.
 */
namespace TelraNor.Weapon.Bullet
{
    public interface IBulletHitEventInfo
    {
    }
}

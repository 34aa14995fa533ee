/*
 * A component beside a bullet that scales the damage of its hits: the bullet multiplies the hit
 * damage by GetModifier of each one.
 */
namespace TelraNor.Weapon.Bullet
{
    public interface IBulletDamageModifier
    {
        float GetModifier();
    }
}

/// <summary>
/// Anything a weapon can damage.
/// </summary>
public interface IHittable
{
    void Hit(float damage);
}

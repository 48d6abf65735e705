/// <summary>
/// Something the staff, the spells and the blocks can hit.
/// </summary>
public interface IAttackable
{
    void Attacked();
}

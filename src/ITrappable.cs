/// <summary>
/// Marks an enemy that a bubble can trap.
/// </summary>
public interface ITrappable
{
}

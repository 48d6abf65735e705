/// <summary>
/// Something that reacts when a flying block hits it.
/// </summary>
public interface ICollidableWithBlock
{
    void CollideWithFlyingBlock(GenericBlockScript genericBlockScript);
}

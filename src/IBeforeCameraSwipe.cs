/// <summary>
/// An enemy that EnemyBaseManager tells before a camera slide starts.
/// </summary>
public interface IBeforeCameraSwipe
{
    void BeforeCameraSwipe();
}

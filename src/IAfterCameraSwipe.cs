/// <summary>
/// An enemy that EnemyBaseManager tells when a camera slide has ended.
/// </summary>
public interface IAfterCameraSwipe
{
    void AfterCameraSwipe();
}

/// <summary>
/// A world object that CameraScript puts back to its start state when the camera slides.
/// </summary>
public interface IResetObject
{
    void ResetObject();
}

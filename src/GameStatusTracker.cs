/// <summary>
/// Holds a single static flag, false until some code sets it.
/// </summary>
public class GameStatusTracker
{
    public static bool hasBeenInMainMenu = false;
}

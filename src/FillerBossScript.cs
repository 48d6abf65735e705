/*
 * Minimal boss that mirrors itself to face its parent's origin and, on death, stops the music and
 * returns to the normal state.
 */
using UnityEngine;
using Rewired;
public class FillerBossScript : BossBaseManager
{
    private Vector2 localX;
    private Vector2 myPos;
    public GameObject projectile;
    void Update()
    {
        switch (bossState)
        {
            case (BossStates.normal): 
                {
                    // The transform's position in its parent's space, so these x checks see which
                    // side of the parent's origin the boss is on.
                    myPos = transform.localPosition;
                    // Right of the origin sets x scale to -1 and left sets 1; at exactly 0 the
                    // scale is left as it was.
                    if (myPos.x > 0)
                    {
                        localX = transform.localScale;
                        localX.x = -1;
                        transform.localScale = localX;
                    }
                    if (myPos.x < 0)
                    {
                        localX = transform.localScale;
                        localX.x = 1;
                        transform.localScale = localX;
                    }
                    break;
                }
            case (BossStates.takeDamage): 
                {
                    break;
                }
            case (BossStates.dead):
                {
                    // Resetting to normal means the music is stopped once, and later frames take
                    // the facing branch again.
                    bossState = BossStates.normal;
                    MusicManager.instance.StopMusic();
                    break;
                }
            default:
                break;
        }
    }
}

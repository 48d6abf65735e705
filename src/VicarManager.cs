using System.Collections;
using UnityEngine;

/// <summary>
/// BossManager of the Vicar fight (bossId 6). Besides the boss room it runs the change from the
/// Vicar to the dragon: SwitchToDragonPhase hides bossObject and shows dragonObject.
/// </summary>
public class VicarManager : BossManager
{
    public static new VicarManager instance;

    public GameObject dragonObject;

    /// <summary>
    /// Replaces BossManager's Awake, so the base instance is set here too, for the scripts that
    /// reach the boss room through BossManager.instance.
    /// </summary>
    private void Awake()
    {
        BossManager.instance = this;
        instance = this;
        dragonObject.SetActive(false);
    }

    public IEnumerator SwitchToDragonPhase()
    {
        bossObject.SetActive(false);
        // The dragon appears on the next frame, once the Vicar is gone.
        yield return null;
        dragonObject.SetActive(true);
    }
}

/*
 * Drives a bell Animator: marks it central once at start, then each frame sets swinging while
 * domkyrkanTimer is at least gameplayTimer.
 */
using UnityEngine;

public class EventBellCentral : MonoBehaviour
{
    [SerializeField] private Animator anim;
    private void Start()
    {
        anim.SetBool("central", true);
    }

    private void Update()
    {
        if (SaveManager.instance.domkyrkanTimer < SaveManager.instance.gameplayTimer)
        {
            anim.SetBool("swinging", false);
        }
        else
        {
            anim.SetBool("swinging", true);
        }
    }
}

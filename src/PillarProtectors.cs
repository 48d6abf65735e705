/*
 * Plays a portal teleport for a protector. The portal appears at the protector and plays
 * TeleportOut while the protector is hidden, then moves to spawnPos and plays TeleportIn.
 * SpawnProtector runs this as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PillarProtectors : MonoBehaviour
{
    #region Protectors
    public GameObject redProtector;
    public GameObject greenProtector;
    public GameObject blueProtector;
    public GameObject brownProtector;
    #endregion

    public GameObject portal;

    [SerializeField]
    private Animator animator;

    public Transform spawnPos;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    #region Protector Handling
    public void SpawnProtector(GameObject protector)
    {
        StartCoroutine(TeleportSequence(protector));
    }

    IEnumerator TeleportSequence(GameObject protector)
    {
        portal.transform.position = protector.transform.position;
        animator.SetTrigger("TeleportOut");
        protector.SetActive(false);
        // The short wait lets the animator enter the triggered state before its clip length is
        // read for the next wait.
        yield return new WaitForSeconds(0.1f);

        yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);

        portal.transform.position = spawnPos.position;
        animator.SetTrigger("TeleportIn");

        yield return new WaitForSeconds(0.1f);

        yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
    }
    #endregion
}

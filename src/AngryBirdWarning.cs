/*
 * Plays a Peek animation each time it is enabled and, while active, keeps the fade object on the
 * sprite object's position every frame; it disables itself on load, so it only shows once
 * something enables it.
 */
using UnityEngine;

public class AngryBirdWarning : MonoBehaviour
{
    private Animator anim;
    [SerializeField] private GameObject fadeObject;
    [SerializeField] private GameObject spriteObject;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        gameObject.SetActive(false); // Disable AngryBirdWarning upon first loading in.
    }

    private void OnEnable()
    {
        anim.SetTrigger("Peek");
    }

    // Update is called once per frame
    void Update()
    {
        fadeObject.transform.position = spriteObject.transform.position;
    }

    private void OnDisable()
    {
        if (fadeObject != null)
        {
            fadeObject.transform.position = fadeObject.GetComponentInParent<Transform>().position;
        }
    }
}

using UnityEngine;

public class RechargeEffect : MonoBehaviour {

    float timer;
	// Update is called once per frame
	void Update ()
    {
        // Destroys the object once about six seconds of scaled time have passed.
        if (timer > 6)
        {
            Destroy(gameObject);
        }

        timer += Time.deltaTime;
	}
}

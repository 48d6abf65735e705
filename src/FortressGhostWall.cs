/*
 * Warps the player into the CentralFortress scene. It freezes the player in place, marks this wall
 * as opened and stores the camera, player and five parallax positions in SaveManager. It then
 * fades to black after 0.4 s and loads the scene after 1.5 s.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FortressGhostWall : MonoBehaviour
{
    private Vector2 stillPos;
    private bool stayPut;
    public int fortressWallId;

    public void WarpToLevel()
    {
        pl_Movement.instance.GetComponent<Animator>().SetTrigger("GhostWarp");
        pl_States.instance.ChangeState(pl_States.ZoeStates.menu);
        stillPos = pl_Movement.instance.gameObject.transform.position;
        stayPut = true;

        // The Contains check keeps each wall id in the list at most once, even if the warp runs
        // again.
        if (SaveManager.instance.fortressWallsOpened.Contains(fortressWallId) == false)
            SaveManager.instance.fortressWallsOpened.Add(fortressWallId);

        // Invoke looks the methods up by name, so renaming ChangeScene or Fade stops these calls
        // without any compile error.
        Invoke("ChangeScene", 1.5f);
        Invoke("Fade", 0.4f);

        SaveManager.instance.centralFortressCamPos = CameraScript.instance.gameObject.transform.position;
        SaveManager.instance.centralFortressPlayerPos = stillPos;
        SaveManager.instance.defeatedCentralFortressWarpBoss++;

        SaveManager.instance.parOne = CameraScript.instance.parallaxObject.transform.position;
        SaveManager.instance.parTwo = CameraScript.instance.secondParallaxObject.transform.position;
        SaveManager.instance.parThree = CameraScript.instance.thirdParallaxObject.transform.position;
        SaveManager.instance.parFour = CameraScript.instance.fourthParallaxObject.transform.position;
        SaveManager.instance.parFive = CameraScript.instance.fiveParallaxObject.transform.position;
    }

    private void Update()
    {
        // Re-pins the player to the saved position every frame once stayPut is set, so nothing
        // moves them during the animation and fade.
        if (stayPut)
            pl_Movement.instance.transform.position = stillPos;
    }

    private void Fade()
    {
        StartCoroutine(FadeManager.instance.FadeToBlack());
    }

    private void ChangeScene()
    {
        SceneManager.LoadScene("CentralFortress");
    }
}

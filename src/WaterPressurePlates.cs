/*
 * Only while canBePressed, a line cast between two check points sets pressed; a press swaps the
 * sprite and plays the sound once. Other code drives the visuals through VisuallyPressed and
 * VisuallyUnPressed, which both clear pressed. Only VisuallyUnPressed re-arms the sound and
 * restores the original sprite.
 */
using UnityEngine;

public class WaterPressurePlates : MonoBehaviour {
    public bool canBePressed;
    public bool pressed;
    bool internalPressed;
    public Transform[] topChecks;
    public LayerMask layerCheck;
    public Sprite pressedSprite;
    Sprite originalSprite;
    SpriteRenderer sprRen;
    bool playedPressedSfx;

    [Header("Audio Files")]
    public AudioFiles pressedAudio;

    /// <summary>
    /// Awake caches the renderer and original sprite before any Start runs.
    /// </summary>
    void Awake() {
        sprRen = GetComponent<SpriteRenderer>();
        originalSprite = sprRen.sprite;
    }

    void Update() {


        

        if (canBePressed) {
            internalPressed = false;
            internalPressed |= Physics2D.Linecast(topChecks[0].position, topChecks[1].position, layerCheck.value);
            pressed = internalPressed;

            if (pressed) {
                sprRen.sprite = pressedSprite;
                if (playedPressedSfx == false) {
                    SoundEffectManager.instance.PlaySound(pressedAudio, SettingsManager.instance.soundEffectVolume);
                    playedPressedSfx = true;
                }
            }
        }
    }

    public void VisuallyPressed() {
        sprRen.sprite = pressedSprite;
        pressed = false;
    }

    public void VisuallyUnPressed() {
        playedPressedSfx = false;
        sprRen.sprite = originalSprite;
        pressed = false;
    }
}

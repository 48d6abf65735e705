using UnityEngine;

public class WaterArea : MonoBehaviour {
    
    public Transform[] waterPositions;
    public FishAnimalScript[] fishes;

    // Start is called before the first frame update
    void Start() {
        // Overwrites any inspector value with the child fish and links each to this area.
        fishes = GetComponentsInChildren<FishAnimalScript>();
        for (int i = 0; i < fishes.Length; i++) {
            fishes[i].myWater = this;
        }
    }
}

using UnityEngine;

public class RotateRoundScript : MonoBehaviour {
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
        // Turns -2° about z every frame, so speed follows frame rate: 120°/s at 60 fps.
        gameObject.transform.Rotate(0.0f, 0.0f, -2f);
    }
}

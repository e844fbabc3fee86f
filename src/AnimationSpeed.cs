/*
 * Sets the playback speed of the target's default clip to speed every frame.
 */
using UnityEngine;

public class AnimationSpeed : MonoBehaviour {

    public Animation animationTarget;
    public float speed = 1.0f;

    void Update() {
        animationTarget[animationTarget.clip.name].speed = speed;
    }
}

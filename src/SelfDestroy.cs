/*
 * Lets a caller remove the whole GameObject carrying this component.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour {
    public void Suicide() {
        // Unity defers the actual destruction until the current frame's update finishes.
        Destroy(gameObject);
    }
}

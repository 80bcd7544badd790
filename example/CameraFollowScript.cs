// The game scene's camera script, which is not among the game's scripts: the camera, carrying the
// terrain spawner and the destroyers, follows the runner along x only.
using UnityEngine;

public class CameraFollowScript : MonoBehaviour {

    public Transform target;
    public float offsetX = 4f;

    void Update() {
        if (target) {
            transform.position = new Vector3(target.position.x + offsetX, transform.position.y, transform.position.z);
        }
    }
}

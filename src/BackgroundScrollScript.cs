using UnityEngine;

/// <summary>
/// One layer of the moving background; layers scrolling at different speeds give depth.
/// </summary>
public class BackgroundScrollScript : MonoBehaviour {

    public float speed = 0.1f;

    //moves the layer's picture along x with the runner's move, through the texture offset
    public void scroll(float move) {
        Vector2 offset = renderer.material.mainTextureOffset;
        offset.x += move * speed * Time.deltaTime;
        renderer.material.mainTextureOffset = offset;
    }
}

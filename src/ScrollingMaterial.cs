/*
 * Shifts a material's main texture offset each frame at Speed units per second along X, Y or both.
 * It edits the assigned Material object itself, so every renderer that shares it scrolls together.
 */
using UnityEngine;

public class ScrollingMaterial : MonoBehaviour
{
    public Material Target;
    public float Speed = 1;
    public bool ScrollX = true;
    public bool ScrollY = false;

    private void Update()
    {
        if(ScrollX)
            Target.mainTextureOffset += Vector2.right * Speed * Time.deltaTime;
        if (ScrollY)
            Target.mainTextureOffset += Vector2.up * Speed * Time.deltaTime;
    }
}

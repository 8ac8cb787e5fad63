/*
 * Makes a button's highlight blink by rebuilding its colour block every frame. Every state except
 * highlighted is fully transparent, and the highlighted colour switches between blue and
 * transparent on alternate frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAnimation : MonoBehaviour
{
    public Button Target;
    bool AnimationSequence = true;

    private void Update()
    {
        // The flag flips before it is used, so the first frame gets the transparent highlight.
        AnimationSequence = !AnimationSequence;

        ColorBlock colors = new ColorBlock();
        colors.normalColor = new Color32(0, 0, 0, 0);
        colors.pressedColor = new Color32(0, 0, 0, 0);
        colors.selectedColor = new Color32(0, 0, 0, 0);
        colors.disabledColor = new Color32(0, 0, 0, 0);
        colors.colorMultiplier = 1;

        if (AnimationSequence)
        {
            colors.highlightedColor = new Color32(77, 84, 190, 255);
        }
        else
        {
            colors.highlightedColor = new Color32(0, 0, 0, 0);
        }

        Target.colors = colors;
    }
}

/*
 * Static settings shared across scenes: MainMenu writes them from its sliders, and Player and
 * AudioManager read them.
 */
using UnityEngine;

public static class Options
{
    public static int MouseSensitivity = 125;
    public static float AudioVolume = 1f;
}

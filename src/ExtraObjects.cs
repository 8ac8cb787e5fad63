/*
 * Pairs a scene object with whether it is shown once the extra content is unlocked.
 */
using UnityEngine;

[System.Serializable]
public class ExtraObjects
{
    public bool Enable;
    public GameObject Object;
}

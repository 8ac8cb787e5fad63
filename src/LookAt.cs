/*
 * Turns the object each frame to face Target with world up. When LockX is set, it holds the pitch
 * at its Awake value so that the object only swivels sideways.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
    public Transform Target;
    public bool LockX = false;
    Vector3 OriginalRot;

    private void Awake()
    {
        OriginalRot = transform.rotation.eulerAngles;   
    }

    private void Update()
    {
        transform.LookAt(Target, Vector3.up);
        Vector3 newRotation = transform.rotation.eulerAngles;
        if (LockX)
        {
            newRotation.x = OriginalRot.x;
        }
        transform.rotation = Quaternion.Euler(newRotation);
    }
}

using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float Speed = 1;
    public bool RotateX = false;
    public bool RotateY = true;
    public bool RotateZ = false;

    /// <summary>
    /// Speed is degrees per second; each enabled axis is applied separately in X, Y, Z order.
    /// X turns about the object's own axis, since Euler X read back folds at 90 degrees.
    /// </summary>
    private void Update()
    {
        if (RotateX)
            transform.Rotate(Vector3.right * Speed * Time.deltaTime);
        if (RotateY)
            transform.eulerAngles += Vector3.up * Speed * Time.deltaTime;
        if (RotateZ)
            transform.eulerAngles += Vector3.forward * Speed * Time.deltaTime;
    }
}

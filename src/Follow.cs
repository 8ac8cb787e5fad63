/*
 * Each frame, copies the target's world position and rotation onto the follower, and its local
 * scale when Scale is set. It does nothing while either transform is unassigned.
 */
using UnityEngine;

public class Follow : MonoBehaviour
{
    public Transform Follower;
    public Transform Target;
    public bool Position = true;
    public bool Rotation = true;
    public bool Scale = false;

    private void Update()
    {
        if(Target == null || Follower == null) { return; }

        if (Position)
            Follower.position = Target.position;
        if (Rotation)
            Follower.eulerAngles = Target.eulerAngles;
        if (Scale)
            Follower.localScale = Target.localScale;
    }
}

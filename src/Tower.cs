/*
 * Per-tower data held in GameManager.Towers, with the teleport points for entering, leaving and
 * reaching the roof. Entering is refused once the tower is complete. Leaving marks the tower
 * complete and tells GameManager, then picks the roof target if that call has just raised Act to
 * 1.
 */
using UnityEngine;

[System.Serializable]
public class Tower
{
    /// <summary>
    /// Selects the music, far clip and colour in OnTowerEnterLate. This is separate from the array
    /// position that Interact uses.
    /// </summary>
    public byte index;
    public Transform EnterTarget;
    public Transform ExitTarget;
    public Transform RoofTarget;
    public bool Complete;

    public void EnterTower()
    {
        if (Complete) { return; }

        Debug.Log($"Entering tower {index+1} (index : {index})");
        GameManager.Instance.OnTowerEnter(index);
        // The byte overload, so OnTowerEnterLate runs mid-fade with this index.
        Player.Instance.Teleport(EnterTarget, true, index);
    }

    public void ExitTower()
    {
        Debug.Log($"Exiting tower {index+1} (index : {index})");
        Complete = true;

        GameManager.Instance.OnTowerExit(index);
        if(GameManager.Instance.Act == 1)
        {
            Player.Instance.Teleport(RoofTarget, true, false);
        }
        else
        {
            Player.Instance.Teleport(ExitTarget, true, false);
        }
        
    }
}

/*
 * Trigger volumes that, when an object tagged Player enters them, start a tower entry, a tower
 * exit, the water teleport or the quit fade. Each tower case indexes GameManager.Towers 0 to 3 in
 * enum order, so that array needs at least four entries. EnterTower5 has no case here and falls
 * through to the default log.
 */
using UnityEngine;

public enum InteractionType
{
    EnterTower1, EnterTower2, EnterTower3, EnterTower4,
    ExitTower1, ExitTower2, ExitTower3, ExitTower4,
    EnterTower5, WaterTeleport, ExitGame
}

public class Interact : MonoBehaviour
{
    public InteractionType InteractionType;

    private void OnTriggerEnter(Collider other)
    {
        // Every other collider that enters is ignored, matched only by its tag string.
        if(other.gameObject.tag != "Player") { return; }

        switch (InteractionType)
        {
            case InteractionType.EnterTower1:
                GameManager.Instance.Towers[0].EnterTower();
                break;
            case InteractionType.EnterTower2:
                GameManager.Instance.Towers[1].EnterTower();
                break;
            case InteractionType.EnterTower3:
                GameManager.Instance.Towers[2].EnterTower();
                break;
            case InteractionType.EnterTower4:
                GameManager.Instance.Towers[3].EnterTower();
                break;
            case InteractionType.ExitTower1:
                GameManager.Instance.Towers[0].ExitTower();
                break;
            case InteractionType.ExitTower2:
                GameManager.Instance.Towers[1].ExitTower();
                break;
            case InteractionType.ExitTower3:
                GameManager.Instance.Towers[2].ExitTower();
                break;
            case InteractionType.ExitTower4:
                GameManager.Instance.Towers[3].ExitTower();
                break;
            case InteractionType.WaterTeleport:
                // Uses the fading teleport and plays its fade-out half, because skipfirsthalf is
                // false.
                Player.Instance.Teleport(GameManager.Instance.WaterTeleport, true, false);
                break;
            case InteractionType.ExitGame:
                // The coroutine runs on this component, so deactivating or destroying this object
                // stops the fade before it quits.
                StartCoroutine(Player.Instance.QuitGame());
                break;
            default:
                Debug.Log($"Collision interaction undefined.");
                break;
        }
    }
}

/*
 * Makes any mine cart that enters this hazard's trigger crash against it, and reports one mission
 * event once the living player has moved more than 5 units past the hazard on x.
 */
using UnityEngine;

public class MineCartHazard : MonoBehaviour
{
    /// <summary>
    /// Latches after the first report, so the mission event fires only once per hazard.
    /// </summary>
    private bool isTriggerPlayer;

    private CharacterBase character;

    private void OnTriggerEnter2D(Collider2D other)
    {
        MineCart mineCart = other.gameObject.GetComponent<MineCart>();

        if (mineCart)
        {
            mineCart.CrashMineCart(transform);
        }
    }

    private void Start()
    {
        // Fetched only once; if no character is returned here, Update never reports.
        character = GameController.Instance().GetCharacter();
    }

    private void Update()
    {
        if (character && !character.IsDead() && !isTriggerPlayer)
        {
            if (character.gameObject.transform.position.x - 5f > transform.position.x)
            {
                isTriggerPlayer = true;
                MissionManager.OnEvent(MissionEvent.RoomAction, new MissionRoomActionData(MissionRoomAction.JumpOverMineCart));
            }
        }
    }
}

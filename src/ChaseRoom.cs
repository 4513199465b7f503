using UnityEngine;

// 机器狗追逐: the dog wakes when the character is m_chaserDistanceX ahead of it; tap to jump.
// The dog food icon shows where the food is until the dog eats it.
public class ChaseRoom : JumpRoom
{
    public float m_chaserDistanceX = 6f;

    [SerializeField]
    private GameObject m_dogFoodIcon;

    private bool m_isCaught = false;

    public override void OnEnterRoom()
    {
        m_isCaught = false;
        if (m_dogFoodIcon != null)
        {
            m_dogFoodIcon.SetActive(true);
        }
        base.OnEnterRoom();
    }

    public void InVisibleDogFoodIcon()
    {
        if (m_dogFoodIcon != null)
        {
            m_dogFoodIcon.SetActive(false);
        }
    }

    // 被狗抓到了, unless a skill lets the character off the bite (Chaser.EatEvent's checks): the
    // monkey's escape, the cactus, the ghost form
    public void OnDeath()
    {
        CharacterBase character = Helper.GetGameController().GetCharacter();
        SkillEscapeChaser escape = character.GetComponent<SkillEscapeChaser>();
        SkillCactus cactus = character.GetComponent<SkillCactus>();
        SkillGhostForm ghost = character.GetComponent<SkillGhostForm>();
        m_isCaught = !(escape != null && escape.CanEscape()) && !(cactus != null && cactus.IsEffective(GetComponentInChildren<Chaser>()))
            && !(ghost != null && ghost.IsInGhostForm());
        InVisibleDogFoodIcon();
    }

    public override void OnTouch(Vector3 position)
    {
        if (m_isCaught)
        {
            return;
        }
        base.OnTouch(position);
    }
}

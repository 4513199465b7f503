using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the skills that score a combo each time they act (jump, flap, eat, repel...). Each combo
/// adds ten points more than the last to the run score, shows them over the character and flashes
/// the combo count in the skill text.
/// </summary>
public class SkillCombo : SkillBase
{
    /// <summary>How many uses of the skill slow time down, after its start.</summary>
    protected const int NUM_TIMES_USE_SKILL_SLOW_MO = 3;
    const int COMBO_SCORE = 10;

    [SerializeField]
    protected Text m_textShow;
    [SerializeField]
    protected float m_skillActivateDelay = 0.1f;
    [SerializeField]
    protected float m_goldAnimTime = 1f;

    protected Renderer m_render;
    protected float m_skillNumbers;
    protected bool m_showEmotion = false;
    protected int m_counterUseSkillSlowMo = 0;
    protected int m_comboCount = 0;

    protected override void Start()
    {
        base.Start();
        if (m_character != null)
        {
            m_render = m_character.GetComponent<Renderer>();
        }
        if (m_textShow)
        {
            m_textShow.gameObject.SetActive(false);
        }
    }

    protected virtual void Update()
    {
    }

    protected void OnCombo()
    {
        m_comboCount++;

        GameController gameController = Helper.GetGameController();
        if (gameController != null)
        {
            gameController.AddScores(COMBO_SCORE * m_comboCount);
        }
        if (m_character != null)
        {
            m_character.ShowComboScore();
        }

        if (m_textShow)
        {
            m_textShow.text = "x" + m_comboCount;
            m_textShow.gameObject.SetActive(true);
            CancelInvoke("EndGoldAnim");
            Invoke("EndGoldAnim", m_goldAnimTime);
        }
    }

    protected void EndGoldAnim()
    {
        if (m_textShow)
        {
            m_textShow.gameObject.SetActive(false);
        }
    }
}

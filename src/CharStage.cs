using UnityEngine;

// 角色舞台: the big tube in front of the main room's carousel. The carousel stages the tube of the
// chosen character here: that tube grows, then the stage tube shows its character
// (RefreshStageTube); a tube that leaves the stage clears it (CleanStageTube).
public class CharStage : MonoBehaviour
{
    [SerializeField]
    private UICharTube m_stageTube;

    private UICharTube m_currentTube;

    public UICharTube StageTube
    {
        get { return m_stageTube; }
    }

    // the staged character, or the selected one before any tube is staged
    public CharacterManager.CharacterInfo CurrentCharacterInfo
    {
        get
        {
            if (m_currentTube != null)
            {
                return m_currentTube.CharacterInfo;
            }
            CharacterManager characterManager = Singleton<CharacterManager>.Instance();
            return characterManager.GetCharacterInfo(characterManager.GetSelectedCharacter());
        }
    }

    public void Stage(UICharTube tube)
    {
        if (tube == null || tube == m_currentTube)
        {
            return;
        }
        if (m_currentTube != null)
        {
            m_currentTube.Unstage();
        }
        m_currentTube = tube;
        tube.Stage(this);
    }

    public void RefreshStageTube()
    {
        if (m_stageTube == null || m_currentTube == null)
        {
            return;
        }
        m_stageTube.gameObject.SetActive(true);
        m_stageTube.IsStageTube = true;
        m_stageTube.SetCharID(m_currentTube.GetCharID());
    }

    public void CleanStageTube()
    {
        if (m_stageTube != null)
        {
            m_stageTube.ClearStage();
        }
    }
}

/*
 * Base for character skills: it finds the owning CharacterBase, reads per-level skill attributes
 * by key, and shows a shared background effect plus an emotion icon while a skill is active.
 * Subclasses call CreateVfxBG or CreateVfxBGNum when the skill starts and EndVfxBG when it ends.
 * ModifyLayer and RevertLayer are empty hooks run around that span. IsEffectiveNextRoom defaults
 * to keeping the skill through room changes.
 */
using UnityEngine;

public class SkillBase : MonoBehaviour {

    [SerializeField]
    protected float m_skillBGMaxAlpha;

    protected GameObject m_vfxBg;
    protected CharacterEmotion m_emotionIcon;
    protected CharacterBase m_character;
    // Use this for initialization
    protected virtual void Start () {
        // The character may sit on this object or on a parent; parents are searched only if none
        // is found here.
        m_character = GetComponent<CharacterBase>();
        if (m_character == null) {
            m_character = GetComponentInParent<CharacterBase>();
        }

    }

    /// <summary>
    /// Subclasses override this to end the skill in certain room types.
    /// </summary>
    virtual public bool IsEffectiveNextRoom(RoomManager.RoomType roomType) {
        return true;
    }

    protected virtual void ModifyLayer()
    {
    }

    protected virtual void RevertLayer()
    {
    }

    protected virtual void CreateVfxBG(float scaleRatio, Transform trans = null) {
        Transform vfxTrans = null;
        if (trans != null)
        {
            vfxTrans = trans;
        }
        else
        {
            vfxTrans = transform;
        }

        // The background is created once and reused; later calls only reactivate it.
        if (m_vfxBg == null) {
            m_vfxBg = Instantiate(Resources.Load("SceneObjects/Skills/SkillBg")) as GameObject;
            if (m_vfxBg)
            {
                m_vfxBg.transform.SetParent(vfxTrans);
                m_vfxBg.transform.localPosition = Vector3.zero;
                m_vfxBg.transform.localScale = Vector3.one * 30;
                // Example: a scaleRatio of 0.5 gives a local scale of 15 on each axis.
                m_vfxBg.transform.localScale *= scaleRatio;
                FadeInOut fadeInOut = m_vfxBg.GetComponent<FadeInOut>();
                if (fadeInOut) {
                    fadeInOut.Show(m_skillBGMaxAlpha);
                }
            }
        }
        m_vfxBg.SetActive(true);


        // show emotion
        CharacterBase character = GetComponent<CharacterBase>();
        if (character == null)
        {
            character = GetComponentInParent<CharacterBase>();
        }

        // The emotion icon and ModifyLayer are skipped when there is no character or its ID is
        // 150.
        if (character != null && character.GetCharacterID() != 150)
        {// 技能选取界面不用显示表情
            CharacterManager.CharacterInfo info = Singleton<CharacterManager>.Instance().
            GetCharacterInfo(character.GetCharacterID());

            GameObject iconTemp = Resources.Load("SceneObjects/Skills/CharacterEmotion") as GameObject;
            if (iconTemp != null)
            {
                GameObject icon = Instantiate(iconTemp) as GameObject;
                if (icon != null)
                {
                    // Saving and restoring the scale keeps the prefab's local scale instead of the
                    // one SetParent adjusts to preserve world size.
                    Vector3 realScale = icon.transform.localScale;
                    icon.transform.SetParent(character.transform);
                    icon.transform.localScale = realScale;
                    // show effect above the character 
                    Vector2 srcpos = new Vector2(character.Render.bounds.max.x, character.Render.bounds.max.y +0.5f);
                    // The icon sits at a fixed offset in the character's local space, up and to
                    // the right.
                    icon.transform.localPosition = new Vector3(1.5f, 3, 0);

                    // Only the latest icon is tracked, so EndVfxBG destroys just that one.
                    m_emotionIcon = icon.GetComponent<CharacterEmotion>();
                    if (m_emotionIcon) {
                        m_emotionIcon.Init(character.GetCharacterID());
                    }
                }
            }

            ModifyLayer();
        }
    }

    /// <summary>
    /// Works like CreateVfxBG, but loads a different icon prefab and changes the icon's destroy
    /// timer.
    /// </summary>
    protected virtual void CreateVfxBGNum(float scaleRatio, Transform trans = null)
    {
        Transform vfxTrans = null;
        if (trans != null)
        {
            vfxTrans = trans;
        }
        else
        {
            vfxTrans = transform;
        }

        if (m_vfxBg == null)
        {
            m_vfxBg = Instantiate(Resources.Load("SceneObjects/Skills/SkillBg")) as GameObject;
            if (m_vfxBg)
            {
                m_vfxBg.transform.SetParent(vfxTrans);
                m_vfxBg.transform.localPosition = Vector3.zero;
                m_vfxBg.transform.localScale = Vector3.one * 30;
                m_vfxBg.transform.localScale *= scaleRatio;
                FadeInOut fadeInOut = m_vfxBg.GetComponent<FadeInOut>();
                if (fadeInOut)
                {
                    fadeInOut.Show(m_skillBGMaxAlpha);
                }
            }
        }
        m_vfxBg.SetActive(true);


        // show emotion
        CharacterBase character = GetComponent<CharacterBase>();
        if (character == null)
        {
            character = GetComponentInParent<CharacterBase>();
        }

        if (character != null && character.GetCharacterID() != 150)
        {// 技能选取界面不用显示表情
            CharacterManager.CharacterInfo info = Singleton<CharacterManager>.Instance().
            GetCharacterInfo(character.GetCharacterID());

            GameObject iconTemp = Resources.Load("SceneObjects/Skills/CharacterEmotionNum") as GameObject;
            if (iconTemp != null)
            {
                GameObject icon = Instantiate(iconTemp) as GameObject;
                if (icon != null)
                {
                    Vector3 realScale = icon.transform.localScale;
                    icon.transform.SetParent(character.transform);
                    icon.transform.localScale = realScale;
                    // show effect above the character 
                    Vector2 srcpos = new Vector2(character.Render.bounds.max.x, character.Render.bounds.max.y + 0.5f);
                    icon.transform.localPosition = new Vector3(1.5f, 3, 0);

                    m_emotionIcon = icon.GetComponent<CharacterEmotion>();
                    if (m_emotionIcon)
                    {
                        // The timer is set before Init runs on the icon.
                        m_emotionIcon.m_destroyTimer = 999;
                        m_emotionIcon.Init(character.GetCharacterID());
                    }
                }
            }

            ModifyLayer();
        }
    }

    protected void EndVfxBG() {
        if (m_vfxBg) {
            FadeInOut fadeInOut = m_vfxBg.GetComponent<FadeInOut>();
            if (fadeInOut) {
                fadeInOut.Hide();
            }

            m_vfxBg.SetActive(false);
            // RevertLayer runs only when a background exists.
            RevertLayer();
        }

        if (m_emotionIcon) {
            m_emotionIcon.DestroySelf();
        }
    }

    /// <summary>
    /// Returns -1 when there is no character, no level info or no such key, so callers must treat
    /// -1 as a missing attribute.
    /// </summary>
    protected float GetSkillAttributes(string key) {
        float attRet = -1;
        if (m_character) {
            CharacterManager.CharacterSkill.SkillLevel skillLevel = m_character.GetSkillLevelInfo();
            if (skillLevel != null && skillLevel.m_skillAttributes.ContainsKey(key)) {
                attRet = skillLevel.m_skillAttributes[key];
            }
        }

        return attRet;
    }
}

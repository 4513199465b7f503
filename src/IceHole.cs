/*
 * Ice hole that handles a character kill once: it shows the hole, moves the controller's character
 * to m_posCharacter, hides its shadow and plays the cracked-ice clip. Separately, a Player-tagged
 * collider whose character is in a SkillMoose launch shows a skip-through feedback object for a
 * short time.
 */
using UnityEngine;

public class IceHole : MonoBehaviour 
{
	[SerializeField]
	private Transform m_hole;

	[SerializeField]
	private Transform m_posCharacter;


	private Killer m_killer;

	[SerializeField]
	private AudioClip	m_audioClipCrackedIce;
    
    [SerializeField]
    private GameObject m_skipThroughFeedback;
    
    // Use this for initialization
    void Start()
    {
        m_skipThroughFeedback.SetActive(false);
    }

    void KilledTheCharacter(Killer killer)
	{
		// m_killer latches the first kill and is never cleared here, so later calls do nothing.
		if (m_killer) {
			return;
		}
		m_killer = killer;

		CharacterBase character = SingletonBehaviour<GameController>.Instance().GetCharacter();
		if (character) {
			m_hole.gameObject.SetActive (true);
            character.transform.position = m_posCharacter.position;
            character.HideShadow();
        }

		this.gameObject.GetComponent<AudioSource> ().clip = m_audioClipCrackedIce;
		this.gameObject.GetComponent<AudioSource> ().Play ();
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {            
            CharacterBase character = other.GetComponentInParent<CharacterBase>();
            if (character)
            {
                SkillMoose skillMoose = character.GetComponent<SkillMoose>();
                if(skillMoose != null && skillMoose.IsLaunch)
                {
                    m_skipThroughFeedback.SetActive(true);                    
                    // Invoke uses the method name, so renaming DeactivateSkipThroughFeedback stops
                    // the hide after 0.3 seconds.
                    Invoke("DeactivateSkipThroughFeedback", 0.3f);
                }
            }
        }
    }

    void DeactivateSkipThroughFeedback()
    {
        m_skipThroughFeedback.SetActive(false);
    }
}

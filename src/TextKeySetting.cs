/*
 * Shows the localized text for a key on whichever text component the object carries.
 */
using UnityEngine;

public class TextKeySetting : MonoBehaviour {
	[SerializeField]
	private string m_key;
	
	public string Key {
		get { return m_key; }
		set {
			m_key	= value;
			// Setting the key refreshes the shown text at once, without waiting for Start.
			UpdateTheLocalizationText();
		}
	}
	
	// Use this for initialization
	void Start () {
		UpdateTheLocalizationText();
	}
    
	public void UpdateTheLocalizationText()
	{
		string textContent	= TextHelper.Text(m_key);
		TextMesh textMesh = GetComponent<TextMesh>();
		// Only the first match among TextMesh, tk2dTextMesh and UI Text is written; without any of
		// them the lookup result is dropped.
		if(textMesh)
		{
			textMesh.text =	textContent;
			return;
		}
		
		tk2dTextMesh m2dTextMesh = GetComponent<tk2dTextMesh>();
		if(m2dTextMesh)
		{
			m2dTextMesh.text = textContent;
			return;
		}

		UnityEngine.UI.Text uiText = GetComponent<UnityEngine.UI.Text>();
		if (uiText)
		{
			uiText.text = textContent;
			return;
		}
	}
	
}

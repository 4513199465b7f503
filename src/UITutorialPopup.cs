/*
 * A dialog with a title, a body and up to three buttons. Awake hides every button and clears both
 * texts; callers then pick a style, set the texts and assign callbacks. Each click handler runs
 * its callback when one is assigned and then destroys the whole popup object, so a popup answers
 * only once.
 */
using UnityEngine;

public class UITutorialPopup : MonoBehaviour 
{
	[SerializeField] protected UnityEngine.UI.Text			m_textTitle			= null;
	[SerializeField] protected UnityEngine.UI.Text			m_textContent		= null;
	[SerializeField] protected UnityEngine.UI.Button		m_bottonOK			= null;
	[SerializeField] protected UnityEngine.UI.Button		m_bottonCancel		= null;
	[SerializeField] protected UnityEngine.UI.Button           m_bottonConfirm = null;

	public enum eStyle
	{
		None ,
		OK_Cancel ,
		Confirm
	}

	public delegate void Callback();
	public Callback				OnOK		= null;
	public Callback				OnCancel	= null;
	public Callback             OnConfirm   = null;

	protected virtual void Awake()
	{
		// Subclasses that override Awake must call this base version, or the buttons stay in their
		// prefab state.
		SetStyle(eStyle.None);
		SetTitle(string.Empty);
		SetContent(string.Empty);
	}

	/// <summary>
	/// Only None hides buttons, and it touches all three without null checks. Choosing Confirm
	/// leaves OK and Cancel as they were, so call SetStyle with None before switching styles.
	/// </summary>
	public void SetStyle( eStyle style )
	{
		switch( style )
		{
		case eStyle.OK_Cancel:
			m_bottonOK.gameObject.SetActive(true);
			m_bottonCancel.gameObject.SetActive(true);
			break;
		case eStyle.Confirm:
			m_bottonConfirm.gameObject.SetActive(true);
			break;
		default:
			m_bottonOK.gameObject.SetActive(false);
			m_bottonCancel.gameObject.SetActive(false);
			m_bottonConfirm.gameObject.SetActive(false);
			break;
		}
	}

	public void SetTitle( string title )
	{
		if( m_textTitle )
		{
			m_textTitle.text = title;
		}
	}

	public void SetContent( string content )
	{
		if( m_textContent )
		{
			m_textContent.text = content;
		}
	}

	public void OnClickOK()
	{
		if( OnOK != null )
		{
			OnOK();
		}

		Destroy( this.gameObject );
	}

	public void OnClickCancel()
	{
		if( OnCancel != null )
		{
			OnCancel();
		}

		Destroy( this.gameObject );
	}

	public void OnClickConfirm()
	{
		if( OnConfirm != null )
		{
			OnConfirm();
		}
		
		Destroy( this.gameObject );
	}
}

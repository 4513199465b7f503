/*
 * Counts the rooms passed to CountRoom, and every m_intervalRoom counted rooms it rolls a chance
 * and shows a roulette that may grant god mode. CountRoom schedules CheckRevive, which fixes
 * m_result before anything is shown. PlayRoulette pauses the game and hands that result to the
 * Roulette UI. RouletteOnStop then restores the game state and, on success, calls OnGodMode, which
 * spends one of m_skillNumbers.
 */
using UnityEngine;

public class SkillIceQueen : SkillGodMode
{
	[SerializeField] GameObject m_roulette = null;

	[HideInInspector]
	public float m_currentRatio;
	public float m_intervalRoom = 3;

	protected int countRoom;

	protected bool m_result;

	protected override void Start ()
	{
		base.Start ();

		// Both values come from the skill's attributes, so the inspector default of 3 for the
		// interval is overwritten.
		m_intervalRoom = GetSkillAttributes( "NumberRange" );
		m_skillNumbers = GetSkillAttributes( "NumberRoom" );

		// ルーレットのデフォルト値は0.5
		m_currentRatio = 0.5f;

		//	ホストが見つからなかった時のエラー表示
		if ( m_host == null)
		{
			Debug.LogError ("not found character !!!");
		}
	}


	//------------------------------------------------------------
	//	部屋数をカウントします
	//------------------------------------------------------------
	public void CountRoom( Room kRoom )
	{
		// Transition and reward rooms are skipped, so they neither advance the interval nor end
		// the skill.
		if ( kRoom is TransitionRoom )
		{
			return;
		}
		if ( kRoom is RewardRoom )
		{
			return;
		}

		// スキルの回数を使い切ったら、終了ステートへ
		if (IsUsed ())
		{
			// Once the uses are spent, rooms stop being counted and no further rolls are
			// scheduled.
			SetState ( eState.STATE_END );
			return;
		}
		countRoom++;

		// This is a float modulo: with an interval of 3, counts 3, 6 and 9 trigger. An interval of
		// 0 yields NaN, which never equals 0.
		if ( countRoom % m_intervalRoom == 0 )
		{
			// Invoke finds the method by its name string, so renaming CheckRevive stops this call
			// from reaching it.
			Invoke( "CheckRevive" , 0.6f );
		}
	}

	void CheckRevive()
	{
		float ratio = Random.Range (0.0f, 1.0f);

		// Random.Range on floats includes both ends, so a ratio of 0.5 succeeds about half the
		// time and a ratio of 1.0 always succeeds.
		if( m_currentRatio >= ratio)
		{
			m_result = true;
		}
		else
		{
			m_result = false;
		}

		// ルーレットスタート！
		PlayRoulette ();
	}

	//	ルーレットを回す
	void PlayRoulette ()
	{
		//	ルーレットが回っている間は操作不能になる
		Helper.GetGameController().SetGameState( GameController.eGameState.COMMON_PAUSE );

		// ルーレット反映させる
		GameObject go = UnityEngine.Object.Instantiate( m_roulette ) as GameObject;
		if( go )
		{
			UIManager uiMana = Helper.GetUIManager();
			if( uiMana != null )
			{
				GameObject uiRoot = uiMana.FindUI("UIInfo");
				if( uiRoot != null )
				{
					go.transform.SetParent( uiRoot.transform );
					go.transform.localPosition = Vector3.zero;
				}
			}

			Roulette roulette = go.GetComponent<Roulette>();
			if( roulette )
			{
				// The outcome is already decided at this point; Init receives it together with
				// this skill and the ratio.
				roulette.Init( m_result , this , m_currentRatio );
			}
		}
	}
	
	/// <summary>
	/// Restores GetLastGameState so play resumes after the COMMON_PAUSE set in PlayRoulette, then
	/// applies the stored result.
	/// </summary>
	public void RouletteOnStop()
	{
		// スキル時間終了するまで、リズムゲーム動作
		Helper.GetGameController().SetGameState( Helper.GetGameController().GetLastGameState() );

		if(m_result)
		{
			OnGodMode();
		}
	}

	void OnGodMode()
	{
		//	スキルを無限状態にするのみ
		if( !IsUsed() )
		{
			SetGodMode();

			m_skillNumbers--;

			// The clamp keeps the remaining count, and the number shown in the text, from going
			// below zero.
			if( m_skillNumbers < 0 )
			{
				m_skillNumbers = 0;
			}

			if ( m_emotionIcon.m_textSkillNum != null )
			{
				m_emotionIcon.m_textSkillNum.text = m_skillNumbers.ToString() + string.Empty;
			}
		}
	}
}

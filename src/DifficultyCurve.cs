using System; // [Serializable]
using UnityEngine; // [SerializeField], Debug

/// <summary>
/// 難易度調整データへのアクセス
/// </summary>
public class DifficultyCurve : SingletonBehaviour<DifficultyCurve>
{
	/// <summary>
	/// 難易度調整データの配列
	/// 0番が一番簡単、数字が増えるほど難しくなるようにする
	/// </summary>
	[SerializeField]
    private Data[] m_data;

    [SerializeField]
    private float kJudgedSpeedUp = 0.05f;

    /// <summary>
    /// 判定ごとに処理速度を上げる
    /// </summary>
    public float JudgedSpeedUp
    {
        get { return this.kJudgedSpeedUp; }
        set { this.kJudgedSpeedUp = value; }
    }

    /// <summary>
    /// 難易度のデータが無ければエラーを出力
    /// </summary>
    void Awake()
    {
		if (Count() <= 0)
		{
			Debug.LogError("DifficultyCurve: data is null");
		}
    }

	/// <summary>
	/// 難易度のデータの個数を返します
	/// </summary>
	/// <returns></returns>
	public int Count()
	{
		if (m_data == null)
		{
			return 0;
		}

		return m_data.Length;
	}

	/// <summary>
	/// インデックス指定で、難易度のデータを取得
	/// </summary>
	/// <param name="index">インデックス</param>
	/// <returns>範囲外のインデックスは範囲内に丸めて、難易度のデータを返す。データが無いならnullを返す</returns>
	public Data Get(int index)
	{
		if (m_data == null)
		{
			return null;
		}

		if (index < 0)
		{
			index = 0;
		}
		else if (index >= m_data.Length)
		{
			index = m_data.Length - 1;
		}

		return m_data[index];
	}

	/// <summary>
	/// 難易度のデータ
	/// </summary>
	[System.Serializable]
	public class Data
	{

		/// <summary>
		/// インデックス
		/// </summary>
		[SerializeField]
		private int m_index = -1;

		/// <summary>
		/// 難易度
		/// </summary>
		[SerializeField]
		private eDifficulty m_difficulty;

		/// <summary>
		/// ゲーム時間のスピード
		/// </summary>
		[Range(0.0f, 10.0f)]
		[SerializeField]
		private float m_gameTimeScale = 1.0f;

        public GameObject m_vfx;

		/// <summary>
		/// インデックス
		/// </summary>
		public int Index { get { return m_index; } set { m_index = value; } }

		/// <summary>
		/// 難易度
		/// </summary>
		public eDifficulty Difficulty { get { return m_difficulty; } set { m_difficulty = value; } }

        /// <summary>
        /// 画面動作スピードを取得
        /// </summary>
        public float GameSpeed
        {
            get { return m_gameTimeScale; }
        }

        /// <summary>
        /// 背景音楽のピッチ
        /// </summary>
        public float BackgroundMusicPitch
        {
			get { return 1.0f; }

        }
    }
}

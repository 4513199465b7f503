/*
 * Fills an in-game panel with either the score progress toward unlocking the next room or the
 * progress of the mission chosen for display, then shows only the matching entry of listContents
 * (0 for score, 1 for mission). SetProgress picks the type from two weights, each a completion
 * ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITVProgressPanel : MonoBehaviour
{
	public enum Type
	{
		Score = 0,
		Mission = 1,
	}

	public GameObject[] listContents; 
	public Text txtInfo;
	public ProgressBar progress;
	public Text txtMissionInfo;
	public Text txtMissionGold;
	public ProgressBar txtMissionProgress;

	public void SetProgress()
	{
		Type type = Type.Score;

		float missionW = GetShowMissionWeight();
		float scoreW = PlayerPrefsX.GetFloat ("HistoryScore", 0) / (float)Singleton<RoomManager>.Instance ().GetScoreUnlockNextRoom ();

		// When both weights are above 0.8, a full mission weight wins, otherwise the larger one
		// wins and a tie goes to score; for example, mission 0.9 against score 0.85 shows the
		// mission.
		if (missionW > 0.8f && scoreW > 0.8f) {
			if (missionW == 1f) {
				type = Type.Mission;
			} else {
				if (missionW > scoreW) {
					type = Type.Mission;
				} else {
					type = Type.Score;
				}
			}
		} else if (missionW > 0.8f) {
			type = Type.Mission;
		} else if (scoreW > 0.8f) {
			type = Type.Score;
		} else {
			// When neither weight is above 0.8, zero mission progress shows the score, and
			// otherwise a coin flip decides.
			if (missionW == 0f) {
				type = Type.Score;
			} else {
				float randomW = Random.Range (0f, 1f);
				if (randomW > 0.5f) {
					type = Type.Mission;
				} else {
					type = Type.Score;
				}
			}
		}

		switch (type) {
		case Type.Score:
			SetProgressScore ();
			break;
		case Type.Mission:
			SetProgressMission ();
			break;
		}

		listContents [0].SetActive (type == Type.Score);
		listContents [1].SetActive (type == Type.Mission);
	}

	public void SetProgressScore()
	{
		int maxScore = Singleton<RoomManager> .Instance () .GetScoreUnlockNextRoom ();
		float currentScore = PlayerPrefsX.GetFloat ("HistoryScore", 0);

		// The remaining amount rounds the current score up and stops at zero; a maximum of 1000
		// and a score of 998.2 give 1000 - 999 = 1.
		int missCoins = maxScore - Mathf.CeilToInt(currentScore);

		if (missCoins < 0) {
			missCoins = 0;
		}

		try{
			string missCoinStr = Utility.SetNumFormat (missCoins);
			txtInfo.text = string.Format (TextHelper.Text ("TXT_ROOM_EXP_INFO"), missCoinStr).Replace ("\\n", "\n");
		}catch{
			// Any failure while formatting leaves the text blank instead of stopping the panel
			// update.
			txtInfo.text = string.Empty;
		}


		progress.maxValue = maxScore;
		progress.value = currentScore;
	}

	public void SetProgressMission(){
		MissionDataCounter missionCounter = MissionManager.Instance.GetShowTVCounter ();
		if (missionCounter == null) {
			return;
		}

		int maxCount = missionCounter.CountGoal;
		float currentCount = missionCounter.CountNum;

		int missCounts = maxCount - Mathf.CeilToInt(currentCount);

		string missCountStr = Utility.SetNumFormat (missCounts);

		txtMissionInfo.text = missionCounter.MissionDesc;
		txtMissionGold.text = "x" + missionCounter.RewardGold;

		// A count past the goal draws an empty bar rather than an overfull one.
		if (currentCount > maxCount) {
			currentCount = 0;
		}

		txtMissionProgress.maxValue = maxCount;
		txtMissionProgress.value = currentCount;
	}

	private float GetShowMissionWeight(){
		if (!TutorialManager.IsRegularStepEnd) {
			return 0f;
		}

		MissionDataCounter missionCounter = MissionManager.Instance.GetShowTVCounter ();
		if (missionCounter != null) {
			// Until the FirstMission flag is set, the weight is 1, which forces the mission view.
			if (!PlayerPrefsX.GetBool ("FirstMission")) {
				return 1f;
			}

			float countW = missionCounter.CountNum / (float)missionCounter.CountGoal;
			return countW;
		}

		return 0f;
	}
}

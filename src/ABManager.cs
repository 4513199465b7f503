/*
 * Assigns the player to A/B group 1 or 2 when the server value "ABTest" is set and not "0", and
 * doubles mission rewards for group 2 under the "MissionReward" test.
 */
using System;
using UnityEngine;

public class ABManager : Singleton<ABManager>
{
	public string onlineValue = string.Empty;

	//1代表对照组,2代表实验组
	public int playerGroup;

	public bool openABText;

	private ABManager()
	{
	}

	public void Init()
	{
		onlineValue = Yodo1SDK.OnlineStringValue ("ABTest");

		//默认服务器值，0为关闭，没选中的组为1
		if (!string.IsNullOrEmpty(onlineValue) && onlineValue != "0")
		{
			openABText = true;
			int groupID = PlayerPrefsX.GetInt("ABTest",0);
			if (groupID > 0)
			{
				playerGroup = groupID;
			}
			else
			{
				// The integer overload of Range excludes 3, so this gives 1 or 2; saving it keeps
				// the group the same across sessions.
				groupID = UnityEngine.Random.Range(1,3);//随机分配,1或者2
				PlayerPrefsX.SetInt("ABTest",groupID);
				playerGroup = groupID;
			}
		}
	}

	/// <summary>
	/// 任务完成领取按钮的奖励倍数
	/// </summary>
	/// <returns></returns>
	public int ABMissionReward()
	{
		int reward = 1;
		if(openABText && onlineValue == "MissionReward" && playerGroup == 2)
		{
			reward = 2;
		}
		
		return reward;
	}
}

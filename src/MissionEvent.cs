/// <summary>
/// Lists the events that mission progress can react to. Each member takes its integer value from
/// its position, from Default at 0 through RoomAction at 23, then Spcecial at 24 and GetBonusScore
/// at 25, so inserting or reordering members renumbers every later one.
/// </summary>
public enum MissionEvent{
	Default			,//默认	0
	BeatRoom		,//走过一个关卡							1
	EnterRoom		,//进入某一关卡 					2
	ExitRoom		,//离开某一关卡 					3
	GetScore		,//得到正常计分				4
	GetCoin			,//得到某种金币（3种币通用）		5
	GetCoin_Copper	,//得到铜币（事件中指定Type属性）	6
	GetCoin_Silver	,//得到银币（事件中指定Type属性）	7
	GetCoin_Gold	,//得到金币（事件中指定Type属性）	8
	GetCoinCopperByOneRoom	,//1当前关卡铜币数量			9
	GetCoinSilverByOneRoom	,//1当前关卡银币数量			10
	GetCoinGoldByOneRoom	,//1当前关卡金币数量			11
	GetCoinCopperOneRun		,//1单次运行收集铜币数量		12
	GetCoinSilverOneRun		,//1单次运行收集银币数量		13
	GetCoinGoldOneRun		,//1单次运行收集金币数量		14
	GetCoinGroup			,//一次性得到n个金币连在一起	15
	GetAllCoins			,//一次性得到所有金币			16
	GetRoom			,//得到一个关卡（金币箱子）		17
	PassTreadmill	,//经过跑步机			18
	RunStart		,//起跑线				19
	RunEnd			,//终点线				20
	TriggerSkill,	//触发主角技能 2014.4.19				21
	FlappingWing,	//机械翅膀触发 		22
	
	RoomAction		,//因关卡改变行为			23
	
	Spcecial		,//特殊任务，会触发外部函数检查是否满足
	GetBonusScore  //获取得分 
}

/// <summary>
/// The bonuses a scene gives in this run (RM_GameProperty.sceneScoreDic / sceneCoinDic, from the
/// game start reply); 0 for a scene without one.
/// </summary>
public static class CalcAdd {

	public static float sceneScoreAdd(int sceneId) {
		float add;
		return RM_Common.GameProperty.sceneScoreDic.TryGetValue((byte)sceneId, out add) ? add : 0f;
	}

	public static float sceneCoinAdd(int sceneId) {
		float add;
		return RM_Common.GameProperty.sceneCoinDic.TryGetValue((byte)sceneId, out add) ? add : 0f;
	}
}

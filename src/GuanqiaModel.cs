using UnityEngine;

/// <summary>
/// Level select of the level ("GQ") mode, beside MainSceneController. SearchBTN fills the level
/// select screen MainSceneController has just opened with a button per level of
/// RM_Config.mapLevels (map name, level and goal); the levels up to the player's current one
/// (RM_GlobalData.MapId / LevelId) can be picked. Picking one sets the level mode and its map and
/// level, and shows the ready screen opened under the select screen, to start the run.
/// </summary>
public class GuanqiaModel : MonoBehaviour {
	public GameObject preLevelButton;

	public void SearchBTN() {
		GameObject selectScene = GameObject.Find(GetComponent<MainSceneController>().preModelselctScene.name + "(Clone)");
		GridContainer grid = selectScene.GetComponentInChildren<GridContainer>();
		foreach(RM_Config.mapLevle level in RM_Config.mapLevels) {
			GameObject button = (GameObject)Instantiate(preLevelButton);
			grid.AddChild(button.transform);
			button.transform.localScale = Vector3.one;
			button.name = level.id.ToString();
			button.GetComponentInChildren<UILabel>().text = mapName(level.mapId) + " " + level.levelId + "\n"
				+ AccessoryMethod.conditionInfo(level.questType, level.isAccumulate, (uint)level.param1, (byte)level.param2);
			if(level.mapId < RM_GlobalData.MapId || level.mapId == RM_GlobalData.MapId && level.levelId <= RM_GlobalData.LevelId) {
				RM_Config.mapLevle chosen = level;
				UIEventListener.Get(button).onClick = delegate { chooseLevel(chosen); };
			}
		}
		grid.Reposition();
	}

	static string mapName(byte mapId) {
		foreach(RM_Config.Map map in RM_Config.maps) {
			if(map.mapId == mapId) {
				return map.mapName;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// The ready screen takes the select screen's place on the back stack.
	/// </summary>
	void chooseLevel(RM_Config.mapLevle level) {
		RM_SoundManager.PlaySound("ClipButtonClick");
		RM_GlobalData.isGQmodel = true;
		RM_GlobalData.MapId = level.mapId;
		RM_GlobalData.LevelId = level.levelId;

		GameObject readyScene = FindObjectOfType<PrepareFightControl>().gameObject;
		for(int i = 0; i < readyScene.transform.childCount; i++) {
			readyScene.transform.GetChild(i).gameObject.SetActive(true);
		}
		BackButtonScript.Pop();
		BackButtonScript.Push(readyScene);
	}
}

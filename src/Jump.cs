using UnityEngine;

public class Jump : MonoBehaviour {

	// Use this for initialization
	void Start () {
         // This runs as soon as the object starts, so any scene holding it is left at once.
         Application.LoadLevel("LoadingScene"); //直接切换场景（用于跳过引导开始游戏）
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

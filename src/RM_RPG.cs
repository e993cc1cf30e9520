/*
 * On enable, shows a pooled danger warning near the camera's right edge and plays a sound. Each
 * unpaused game frame it then moves left at the runner's forward speed.
 */
using UnityEngine;

public class RM_RPG : RM_NPC
{
	private RM_GameManager gameManager;
	private Transform _transform;
	
	public float speed;
 
    void Start()
    {
		gameManager = RM_GameManager.instance;
		_transform = transform;
		
		// The first OnEnable runs before gameManager is set and returns early, so Start calls it
		// again.
		OnEnable();
    }
	
	void Update()
	{
		if(gameManager.IsPause || !gameManager.IsGaming)
			return;
		
		Vector3 pos = _transform.position;
		pos.x -= gameManager.runner.runnerPhysics.ForwardSpeed * Time.deltaTime;
		_transform.position = pos;
	}
	
	void OnEnable()
	{
		if(gameManager == null)
			return;
		
		Vector3 pos = transform.localPosition;
		Transform camTrans = gameManager.cameraController.transform;
		GameObject warning = RM_PoolManager.GetObject("EffectDanger");
		warning.transform.parent = camTrans;
		warning.transform.position = new Vector3(camTrans.position.x + 4.5f, pos.y + 0.25f, 0);
		warning.SetActive(true);
		
		RM_SoundManager.PlaySound("ClipMissileWarning", false);
		
		// Doubles the offset from the runner: at x 20 with the runner at 5, the offset of 15 moves
		// it to 35.
		float deltaPosX = pos.x - gameManager.runner.transform.position.x;
		
		pos.x = pos.x + deltaPosX;
		
		transform.position = pos;

	}
	
}

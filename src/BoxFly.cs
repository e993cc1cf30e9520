using UnityEngine;

public class BoxFly : MonoBehaviour {
	public bool _taskTriggered {get; set;}
	public float _taskFloatSpeed = 1.5f;

	Transform _transform;
	float _originalY;
	
	RM_Runner _runner;
	RM_GameManager _gameManager;

	bool _isShowed;

	void Start () {
		_transform = transform;
		_originalY = _transform.position.y;
		_gameManager = RM_GameManager.instance;
		_isShowed = false;
	}

	void FixedUpdate () {

		if(!_gameManager.runner){return;}
		
		Vector3 position = _transform.position;
		// Within 10 units of the runner, the box bobs by sin(time) around its start height. It
		// also drifts at runner speed / _taskFloatSpeed, e.g. 1.5 gives two-thirds speed.
		if( Mathf.Abs(position.x - _gameManager.runner.transform.position.x) < 10)
		{
			float y = Mathf.Sin(Time.timeSinceLevelLoad);
			position.y = _originalY + y;
			position.x += _gameManager.runner.GetComponent<Rigidbody>().velocity.x * Time.fixedDeltaTime / _taskFloatSpeed;
			_transform.position = position;
			_isShowed = true;
		}
		// Hidden once it is 20 units behind the runner, but only after it has been shown.
		if(position.x - _gameManager.runner.transform.position.x < -20 && _isShowed)
		{
			gameObject.SetActive(false);
		}
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			TaskStart();
		}
	}
	void TaskStart()
	{
		_taskTriggered = true;
		_gameManager.runner.runnerAnimation.PlayEffectBaowu();
	}
}

using UnityEngine;
using System.Collections;

public class RM_CameraController : MonoBehaviour
{
	private const float effectOrthographicSize = 2f;
	private const float orgOrthographicSize = 3.2f;

	private RM_GameManager gameManager = null;
	
	private Transform _transform;
	private Vector3 _position;
	
	private GameObject VDestroyer;

	public float followOffsetX = 2.0f;
	public float smooth = 1f;

	private bool firstRun = true;

	public float cameraFadeInSpeed = 1.5f;
	public float cameraFadeOutSpeed = 0.3f;

	public static float cameraEffectTime = 0;
	private float everyCameraEffectTime = 0.2f;

	public bool EffectCome = false;
	public float SetTime = 0.5f;

	private bool cameraSlow = false;
	private bool catchUpRunner = false;
	private bool speedUp = false;
	private bool exitEffectStarted = false;

	public float slowCameraSpeedRatio = 0.4f;
	public float catchUpCameraSpeedRatio = 1.8f;

	bool startMoving { get; set; }
	
	private void Start()
	{
		gameManager = RM_GameManager.instance; 
		_transform = transform;
		startMoving = false;
    }

    private void FixedUpdate()
    {


        if (gameManager.transform.GetChild(0).GetComponent<RM_NameplateBattleManager>().Startin && !gameManager.IsPause)
        {
			if(effectOrthographicSize < gameObject.GetComponent<Camera>().orthographicSize)
			gameObject.GetComponent<Camera>().orthographicSize -= (Time.fixedDeltaTime / Time.timeScale) * cameraFadeInSpeed;
		else
			EffectCome = true;
        }
		if (gameManager.transform.GetChild(0).GetComponent<RM_NameplateBattleManager>().Exitout  && !gameManager.IsPause)
		{

			// Game time stays at half speed until ExitCameraEffect restores it after SetTime
			// seconds of unpaused time.
			if (!exitEffectStarted)
			{
				exitEffectStarted = true;
				Time.timeScale = 0.5f;
				StartCoroutine(ExitCameraEffect());
			}
			if(orgOrthographicSize > gameObject.GetComponent<Camera>().orthographicSize)
				gameObject.GetComponent<Camera>().orthographicSize += (Time.fixedDeltaTime / Time.timeScale) * cameraFadeOutSpeed;
        }
		if (!gameManager.transform.GetChild(0).GetComponent<RM_NameplateBattleManager>().Exitout)
			exitEffectStarted = false;

		if (gameManager.transform.GetChild(0).GetComponent<RM_NameplateBattleManager>().Failout && !gameManager.IsPause)
		{
			if(orgOrthographicSize > gameObject.GetComponent<Camera>().orthographicSize)
				gameObject.GetComponent<Camera>().orthographicSize += (Time.fixedDeltaTime / Time.timeScale) * cameraFadeOutSpeed;
        }
    }

    private void LateUpdate()
	{
        if (!gameManager.IsGaming || gameManager.IsPause)
            return;

        Transform runner = gameManager.runner.transform;
		// Caps the step at about one 30 fps frame, so a long frame can't throw the camera far
		// ahead.
		float delta = Mathf.Min(Time.deltaTime, 0.033333f);

		if (!startMoving)
		{
			// Following starts once the runner plus offset reaches or passes the camera, and the
			// remover stays off until the first direct follow.
			if (IsBehindCamera(runner) <= 0)
			{
				startMoving = true;
				VDestroyer = transform.FindChild("VDestroyer").gameObject;
				VDestroyer.SetActive(false);
				firstRun = true;
			}
		}
		else
		{
			_position = _transform.position;

			if (cameraSlow && ! catchUpRunner)
			{
				_position.x += gameManager.ForwardSpeed * delta * slowCameraSpeedRatio;
			}
			else if (catchUpRunner)
			{
				// Catch-up ends once the camera is within 0.1 units of the follow point.
				if (runner.position.x + followOffsetX - _position.x >= 0.1f)
				{
					_position.x += gameManager.ForwardSpeed * delta * catchUpCameraSpeedRatio;
				}
				else
				{
					catchUpRunner = false;
				}
			}
			else if (gameManager.runner.runnerPhysics.ForwardSpeed == 0f || IsBehindCamera(runner) > 0)
			{
	            _position.x += gameManager.ForwardSpeed * delta;
			}
			else
			{
				_position.x = runner.position.x + followOffsetX;
	
				if (firstRun && VDestroyer && VDestroyer.activeSelf == false)
				{
					VDestroyer.SetActive(true);
					firstRun = false;
				}
				
				float result = 0;
				// A fresh zero velocity and a 0.01 smooth time bring the camera almost onto the
				// target each frame.
				_position.x = Mathf.SmoothDamp(_transform.position.x, _position.x, ref result, 0.01f);
			}

            _transform.position = _position;
		}
	}

	public void ResetPosition(Vector3 position, bool waiting = false)
	{
		_transform.position = position;
		// With waiting set, the camera holds until the runner reaches it.
		startMoving = !waiting;
	}

	/// <summary>
	/// Returns 1 when the follow point is left of the camera, -1 when it is right, and 0 within
	/// 0.001 units.
	/// </summary>
	public int IsBehindCamera(Transform runner)
    {
        int result = 0;

        float runnerPositionX = runner.position.x + followOffsetX;
        float cameraPositionX = _transform.position.x;

        if (runnerPositionX - cameraPositionX < -0.001f)
        {
            result = 1;
        }
        else if (runnerPositionX - cameraPositionX > 0.001f)
        {
            result = -1;
        }
        else
        {
            result = 0;
        }

        return result;
    }

	public void StartCameraEffect() {

		// The effect time is static and adds up across overlapping calls; two calls within 0.2 s
		// give 0.4.
		cameraEffectTime += everyCameraEffectTime;
		StartCoroutine(TearCameraEffect());
		return;
	}
	
	public IEnumerator TearCameraEffect()
	{
		yield return new WaitForSeconds(everyCameraEffectTime);
		cameraEffectTime -= everyCameraEffectTime;
	}
	
	public IEnumerator ExitCameraEffect()
	{
        float waittime = SetTime;
        while (waittime > 0)
        {
            yield return new WaitForFixedUpdate();
            if(!RM_GameManager.instance.IsPause){
                // Only unpaused steps count toward the wait.
                waittime -= Time.deltaTime;
            }
        }
        Time.timeScale = 1f;
	}

	public void StartCameraFadeIn()
	{
		StartCoroutine(CameraFadeIn());
	}
	
	public IEnumerator CameraFadeIn()
	{
		// The loop ends once the size drops below 2, then the size is set to exactly 2.
		while (effectOrthographicSize <= gameObject.GetComponent<Camera>().orthographicSize) {
            if (RM_GameManager.instance.IsGaming) {
                gameObject.GetComponent<Camera>().orthographicSize -= Time.deltaTime * cameraFadeInSpeed;
            }
			yield return new WaitForFixedUpdate();
		}

		gameObject.GetComponent<Camera>().orthographicSize = 2f;
	}

	public void StartCameraFadeOut()
	{
		StartCoroutine(CameraFadeOut());
	}

    public IEnumerator CameraFadeOut()
    {
        while (orgOrthographicSize >= gameObject.GetComponent<Camera>().orthographicSize) {
            if (RM_GameManager.instance.IsGaming) {
                gameObject.GetComponent<Camera>().orthographicSize += Time.deltaTime * cameraFadeOutSpeed;
            }
            yield return new WaitForFixedUpdate();
        }
        gameObject.GetComponent<Camera>().orthographicSize = orgOrthographicSize;
    }

	public void CameraSlow(bool cameraSlow)
	{
		this.cameraSlow = cameraSlow;
	}

	public void CatchUpRunner(bool catchUpRunner)
	{
		this.catchUpRunner = catchUpRunner;
	}

	public void SpeedUp(bool speedUp)
	{
		this.speedUp = speedUp;
	}
}

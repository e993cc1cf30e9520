/*
 * A sweeping trigger that slides along local x, starting past the left screen edge, while the game
 * runs. Depending on type, it pulls coins and items toward the runner, upgrades coins to gold, or
 * turns life items into chicken. SetActive is reference-counted: each true call increments count
 * and each false call decrements it. When count returns to zero, the catalyst is cleared and
 * hidden. The first SetActive(true) runs init, which places the catalyst and sets up its sweep.
 */
using UnityEngine;

public class RM_Catalyst : MonoBehaviour {
	public enum TYPE { MagnetCollect, GoldConvert, ItemLiftConvert }

	public TYPE type;

	RM_GameManager gameManager;
	Transform _transform;

	private bool isActive { get; set; }

	float startX, endX;
	public float sweepTime;

	float mps;
	int count;

	void Update() {
		if(isActive && gameManager.IsGaming) {
			Vector3 localPos = _transform.localPosition;
			if(localPos.x < endX) {
				localPos.x += Time.deltaTime * mps;
			} else {
				localPos.x = endX;
			}
			_transform.localPosition = localPos;
		}
	}

	void OnTriggerEnter(Collider other) {
		if(!gameManager.IsGaming) return;
		if(type == TYPE.MagnetCollect) {
			if(other.CompareTag("Coin") || other.CompareTag("Item")) {
				RM_Magnetization magnetization 
					= other.gameObject.GetComponent<RM_Magnetization>();

				if(magnetization) {
					magnetization.Magnetization(gameManager.runner.transform);
				}
			}
		} else if(type == TYPE.GoldConvert) {
			if(other.CompareTag("Coin")) {
				RM_Coin coin = other.gameObject.GetComponent<RM_Coin>();
				if(coin) {
					coin.Upgrade();
				}
			}
		} else if(type == TYPE.ItemLiftConvert) {
			if(other.name.Contains("Life")) {
				RM_ItemLife life = other.gameObject.GetComponent<RM_ItemLife>();
				if(life) {
					life.ChangeToChicken();
				}
			}
		}
	}

	void init() {
		if(gameManager == null) {
			gameManager = RM_GameManager.instance;
			_transform  = transform;

			Vector3 pos = transform.localPosition;

			pos.x = -(RM_GameManager.instance.ScreenWidthInPointsHalf + transform.localScale.x);
			transform.localPosition = pos;

			startX = pos.x;
			endX = -pos.x;

			// Speed comes from the full screen-width span before endX is shortened. For example,
			// startX -10, endX 10 and sweepTime 4 give an mps of 5, and a MagnetCollect catalyst
			// then stops at x 2.
			mps = (endX - startX) / sweepTime;

			if(type == TYPE.MagnetCollect) {
				endX *= 0.2f;
			} else {
				endX *= 0.6f;
			}
		}
	}

	public void SetActive(bool flag) {
		if(flag) {
			init();

			if(!isActive) {
				isActive = true;
				gameObject.SetActive(true);

				Vector3 pos = _transform.localPosition;
				pos.x = startX;
				_transform.localPosition = pos;
			}

			count ++;
		} else {
			// A false call when count is already zero is ignored.
			if(count > 0) {
				count --;
				if(count == 0) {
					Clear();
				}
			}
		}
	}

	/// <summary>
	/// Resets the reference count and, once init has run, puts the catalyst back at startX and
	/// hides it.
	/// </summary>
	public void Clear() {
		count = 0;
		if(gameManager != null) {
			Vector3 pos = _transform.localPosition;
			pos.x = startX;
			_transform.localPosition = pos;

			gameObject.SetActive(false);
			isActive = false;
		}
	}
}

/*
 * Timed single-item offer. SetItem fills the slot before activation, and OnEnable spawns one
 * RM_Relay 100 units above centre. Update counts down actionTime while the game manager is not
 * paused. A click runs the callback, and a click or timeout destroys the relay, clears the slot
 * and deactivates the object.
 */
using UnityEngine;

public class RM_OpeningItem : MonoBehaviour
{
    private byte itemId;
    private RM_Relay.OnClickDelegate onItemClickDelegate;
    private RM_Relay itemRelay;
    [SerializeField]
    private GameObject preRelayProp;
    [SerializeField]
    private float actionTime = 3;
    /// <summary>
    /// Reset to actionTime on each activation that has an item.
    /// </summary>
    private float timeLeft;

    public void SetItem(byte itemId, RM_Relay.OnClickDelegate onClick)
    {
        this.itemId = itemId;
        onItemClickDelegate = onClick;
    }

    private void onItemClick(byte id)
    {
        if (onItemClickDelegate != null)
        {
            onItemClickDelegate(id);
        }

        clearDialog();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Clearing itemId means a later activation without a fresh SetItem closes immediately.
    /// </summary>
    private void clearItem()
    {
        if (itemRelay != null)
        {
            Destroy(itemRelay.gameObject);
            itemRelay = null;
            itemId = 0;
            onItemClickDelegate = null;
        }
    }

    private GameObject initObject(GameObject prefab, Transform parents)
    {
        var go = Instantiate(prefab) as GameObject;
        go.transform.parent = parents;
        go.transform.localPosition = prefab.transform.localPosition;
        go.transform.localRotation = prefab.transform.localRotation;
        go.transform.localScale = Vector3.one;
        return go;
    }

    /// <summary>
    /// Counts timeLeft down by frame time, so paused frames, which skip Update, do not consume the offer
    /// time.
    /// </summary>
    private float leftActionTime()
    {
        timeLeft -= Time.deltaTime;
        return timeLeft;
    }

    private void clearDialog()
    {
        clearItem();
    }

    void OnEnable()
    {

        // itemId 0 means nothing to offer, so the object switches itself off at once.
        if (itemId > 0)
        {
            itemRelay = initObject(preRelayProp, transform).GetComponent<RM_Relay>();
            itemRelay.transform.localPosition = new Vector3(0, 100, 0);
            itemRelay.SetInfomation(onItemClick, "Item" + itemId, itemId);
            timeLeft = actionTime;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (RM_GameManager.instance.IsPause)
        {
            return;
        }

        float limitTm = leftActionTime();

        if (limitTm > 0)
        {
            // Remaining fraction for the bar; e.g. 1.5 s left of 3 gives 0.5.
            float value = limitTm / actionTime;
            itemRelay.setActionTimerBar(value);
        }
        else
        {
            clearDialog();
            gameObject.SetActive(false);
        }
    }
}

/*
 * Timed choice dialog with up to three relay buttons: one role and two items. Callers fill the
 * slots with SetRole, SetItem1 and SetItem2 before activating the object. OnEnable then spawns an
 * RM_Relay for each non-zero id, and Update drains one shared countdown shown on every relay's
 * bar. A click on any relay, or the countdown reaching zero, destroys all relays, clears the slots
 * and deactivates the object, so each new activation needs the slots set again.
 */
using UnityEngine;

public class RM_EndingItem : MonoBehaviour
{
    private byte roleId;
    private RM_Relay roleRelay;
    private RM_Relay.OnClickDelegate onRoleClickDelegate;
    private byte item1Id;
    private RM_Relay item1Relay;
    private RM_Relay.OnClickDelegate onItem1ClickDelegate;
    private byte item2Id;
    private RM_Relay item2Relay;
    private RM_Relay.OnClickDelegate onItem2ClickDelegate;
    [SerializeField]
    private GameObject preRelayRole;
    [SerializeField]
    private GameObject preRelayProp;
    [SerializeField]
    private float actionTime = 3;
    /// <summary>
    /// Time.time at activation; leftActionTime measures the countdown from it.
    /// </summary>
    private float enableTime;

    public void SetRole(byte roleId, RM_Relay.OnClickDelegate onClick)
    {
        this.roleId = roleId;
        onRoleClickDelegate = onClick;
    }

    /// <summary>
    /// Runs the role callback, then tears down the whole dialog, so one click also dismisses any
    /// item offers.
    /// </summary>
    private void onRoleClick(byte id)
    {
        if (onRoleClickDelegate != null)
        {
            onRoleClickDelegate(id);
        }

        clearDialog();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The slot fields reset only when a relay was spawned; a role that was set but never shown
    /// keeps its id and callback.
    /// </summary>
    private void clearRole()
    {
        if (roleRelay != null)
        {
            Destroy(roleRelay.gameObject);
            roleRelay = null;
            roleId = 0;
            onRoleClickDelegate = null;
        }
    }

    public void SetItem1(byte itemId, RM_Relay.OnClickDelegate onClick)
    {
        item1Id = itemId;
        onItem1ClickDelegate = onClick;
    }

    public void SetItem2(byte itemId, RM_Relay.OnClickDelegate onClick)
    {
        item2Id = itemId;
        onItem2ClickDelegate = onClick;
    }

    /// <summary>
    /// Both item relays share this handler, so the slot is found by comparing ids. If both items
    /// carry the same id, only item1's callback fires.
    /// </summary>
    private void onItemClick(byte id)
    {
        if (id == item1Id)
        {
            if (onItem1ClickDelegate != null)
            {
                onItem1ClickDelegate(id);
            }
        }
        else if (id == item2Id)
        {
            if (onItem2ClickDelegate != null)
            {
                onItem2ClickDelegate(id);
            }
        }

        clearDialog();
        gameObject.SetActive(false);
    }

    private void clearItem()
    {
        if (item1Relay != null)
        {
            Destroy(item1Relay.gameObject);
            item1Relay = null;
            item1Id = 0;
            onItem1ClickDelegate = null;
        }
        if (item2Relay != null)
        {
            Destroy(item2Relay.gameObject);
            item2Relay = null;
            item2Id = 0;
            onItem2ClickDelegate = null;
        }
    }

    /// <summary>
    /// Parents a copy of the prefab under parents, keeping the prefab's local position and rotation
    /// but forcing unit scale.
    /// </summary>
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
    /// Example: actionTime 3, enabled at Time.time 10 and now 11.5 leaves 3 - 1.5 = 1.5 seconds.
    /// </summary>
    private float leftActionTime()
    {
        return actionTime - (Time.time - enableTime);
    }

    private void clearDialog()
    {
        clearRole();
        clearItem();
    }

    void OnEnable()
    {
        // An id of 0 marks an empty slot; with all three empty there is nothing to offer, so the
        // dialog switches itself off at once.
        if (roleId == 0 && item1Id == 0 && item2Id == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            if (roleId != 0)
            {
                roleRelay = initObject(preRelayProp, transform).GetComponent<RM_Relay>();
                roleRelay.SetInfomation(onRoleClick, "Item12", roleId);
            }

            if (item1Id != 0)
            {
                item1Relay = initObject(preRelayProp, transform).GetComponent<RM_Relay>();
                item1Relay.SetInfomation(onItemClick, "Item" + item1Id, item1Id);
            }

            if (item2Id != 0)
            {
                item2Relay = initObject(preRelayProp, transform).GetComponent<RM_Relay>();
                item2Relay.SetInfomation(onItemClick, "Item" + item2Id, item2Id);
            }

            enableTime = Time.time;
        }
    }

    void Update()
    {
        float limitTm = leftActionTime();

        // value is the remaining fraction, e.g. 1.5 / 3 = 0.5 fills half of each bar.
        if (limitTm > 0)
        {
            float value = limitTm / actionTime;
            if (roleRelay != null) roleRelay.setActionTimerBar(value);
            if (item1Relay != null) item1Relay.setActionTimerBar(value);
            if (item2Relay != null) item2Relay.setActionTimerBar(value);
        }
        else
        {
            clearDialog();
            gameObject.SetActive(false);
        }
    }
}

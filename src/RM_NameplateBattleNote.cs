/*
 * Shows one challenge note in one of three looks, Normal, Right or Wrong, by keeping only the
 * matching child object active. Start looks up the children, so Show works only after Start has
 * run.
 */
using UnityEngine;


/// <summary>
/// 挑战音符。
/// </summary>
public class RM_NameplateBattleNote : MonoBehaviour
{

    #region 显示状态

    /// <summary>
    /// 挑战音符的状态。
    /// </summary>
    public enum STATE
    {
        Normal, Right, Wrong
    };

    private STATE state;

    private GameObject normal;
    private GameObject right;
    private GameObject wrong;

    void Start()
    {
        state = STATE.Normal;

        normal = transform.FindChild("Normal").gameObject;
        right = transform.FindChild("Right").gameObject;
        wrong = transform.FindChild("Wrong").gameObject;

        Show(STATE.Normal);
    }

    /// <summary>
    /// 设置激活。
    /// </summary>
    public void SetActive(bool active)
    {
        // Turning on a note that is already active is skipped. Turning one off always goes
        // through.
        if (active && gameObject.activeInHierarchy)
        {
            return;
        }
        gameObject.SetActive(active);
    }

    /// <summary>
    /// 显示挑战音符的状态。
    /// </summary>
    public void Show(STATE state)
    {
        // All three children are turned off first, so exactly one is visible afterwards; any
        // unknown value shows Normal.
        normal.SetActive(false);
        right.SetActive(false);
        wrong.SetActive(false);

        switch (state)
        {
            case STATE.Right:
                right.SetActive(true);
                break;
            case STATE.Wrong:
                wrong.SetActive(true);
                break;
            case STATE.Normal:
            default:
                normal.SetActive(true);
                break;
        }
    }

    #endregion
}

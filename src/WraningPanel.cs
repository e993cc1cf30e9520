/*
 * Modal tip box. When shown, it disables every camera except the first in Camera.allCameras, and
 * it restores them when clicked away. Dismissing an inventory-full tip while the equipment limit
 * is below 50 also opens the expand dialog.
 */
using System;
using UnityEngine;

/// <summary>
/// 消息提示框的
/// </summary>
public class WraningPanel : MonoBehaviour
{
    public UILabel tips;//文本标签

    public GameObject expandDialog;

    /// <summary>
    /// Cameras this panel switched off; null when there was at most one camera, so showCamera then
    /// does nothing.
    /// </summary>
    private Camera[] mCameras;

    public void SetTips(string tips, int index)
    {
        this.tips.text = tips;
        // The panel's depth is lowered by index. For example, depth 10 with index 2 becomes 8;
        // index 0 leaves it unchanged.
        this.GetComponent<UIPanel>().depth = this.GetComponent<UIPanel>().depth -index;
    }

    // Use this for initialization
    void Start()
    {
        //返回按钮单击释放窗体
        UIEventListener.Get(this.gameObject).onClick = destroyDialog;
        hideCamera();
    }

    //点击消息提示框，销毁他
    private void destroyDialog(GameObject obj)
    {
        // The expand offer depends on the exact inventory-full text, so any other tip text just
        // closes.
        if (tips != null && tips.text.Equals(RM_StringEnum.text(StringEnum.InventoryIsFull)) && RM_GlobalData.equipLimit < 50)
        {
            GameObject expand = Instantiate(expandDialog, Vector3.zero, Quaternion.identity) as GameObject;
            expand.transform.parent = GameObject.FindGameObjectWithTag("UIroot").transform;
            expand.transform.localScale = new Vector3(320f, 320f, 1);
        }

        // Cameras come back before the panel is destroyed, so the scene is not left without its
        // other cameras.
        showCamera();
        Destroy(gameObject);
    }

    private void hideCamera()
    {
        Camera[] cameras = Camera.allCameras;
        if (cameras.Length > 1)
        {
            mCameras = new Camera[cameras.Length - 1];

            // Index 0 is skipped, so the first camera in the list keeps rendering.
            for (int i = 1; i < cameras.Length; ++i)
            {
                mCameras[i - 1] = cameras[i];
                cameras[i].enabled = false;
            }
        }
    }

    private void showCamera()
    {
        if (mCameras != null)
        {
            for (int i = 0; i < mCameras.Length; ++i)
            {
                mCameras[i].enabled = true;
            }
        }
    }
}

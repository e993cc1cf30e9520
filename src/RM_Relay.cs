/*
 * Button for one offered role or item. SetInfomation stores the sprite, callback and id; the
 * slider shows the timer; OnClick passes the id to the callback if one is set.
 */
using UnityEngine;

public class RM_Relay : MonoBehaviour
{
    public delegate void OnClickDelegate(byte id);
    public UISprite roleSprite;
    public UISlider actionTimeBar;

    private OnClickDelegate onClickDelegate;
    private byte id;

    public void SetInfomation(OnClickDelegate onClick, string spriteName, byte id)
    {
        roleSprite.spriteName = spriteName;
        onClickDelegate = onClick;
        this.id = id;
    }

    public void setActionTimerBar(float value)
    {
        actionTimeBar.value = value;
    }

    public void OnClick()
    {
        if (onClickDelegate != null)
        {
            onClickDelegate(id);
        }
    }
}

/*
 * Settings dialog where each on/off option is a slider button: a value above 0.8 means on. The
 * operation method flips a slider between 0.9 (ON, knob tweened to x 53) and 0.02 (OFF, knob
 * tweened to x -28). Each click handler flips first and then reads the new value to apply and
 * store the setting. The other buttons open the intro animation, the notice panel or the award-key
 * panel, or close the dialog.
 */
using UnityEngine;

public class SystemSettingDialogController : Dialog {
	
	public GameObject sound,music,mode,show;
    public UILabel soundOnOffLabel, musicOnOffLabel, modeOnOffLabel, showOnOffLabel;
    public UISlider soundSlider, musicSlider, modeSlider, showSlider;
    public GameObject closeButton, animButton, noticeButton, awardButton;
    public UIToggle slide, jump;

    public GameObject preAnim, preNotice, blackBoard, preAwardKeyPanel;

	// Use this for initialization
	void Start () {
        UIEventListener.Get(sound).onClick = soundSliderFunc;
        UIEventListener.Get(music).onClick = musicSliderFunc;
        UIEventListener.Get(mode).onClick = modeSliderFunc;
        UIEventListener.Get(show).onClick = showSliderFunc;
        UIEventListener.Get(closeButton).onClick = close;
        UIEventListener.Get(animButton).onClick = animPlay;
        UIEventListener.Get(noticeButton).onClick = notice;
        UIEventListener.Get(awardButton).onClick = award;

        //更新数据
        if (!RM_GlobalData.isSoundOn)
        {
            // Start flips only the options whose global flag is off, so the controls are expected
            // to begin in the on position; flipping an option already shown as off would show it
            // as on.
            operation(soundSlider, sound, soundOnOffLabel);
        }
        if (!RM_GlobalData.isWorkMode)
        {
            operation(modeSlider, mode, modeOnOffLabel);
        }
        if (!RM_GlobalData.isMusicOn)
        {
            operation(musicSlider, music, musicOnOffLabel);
        }
        if (!RM_GlobalData.isButtonVisible)
        {
            operation(showSlider, show, showOnOffLabel);
        }
	}

    private void callback(int state, byte[] content)
    {
        Waiting.instance.StopWaiting(true);

        if (!RM_NetworkManager.CheckState(state, content))
        {
            return;
        }

        // The reply is copied into a buffer and read back as one string; the digit at index 1
        // decides whether the award button appears.
        RM_ByteBuffer bi = new RM_ByteBuffer(content.Length);

        bi.writeBytes(content, 0, uint.MaxValue);
        string str = bi.readString();

        // A reply shorter than two characters makes Substring throw, and a non-digit makes
        // int.Parse throw.
        int canGetAward = int.Parse(str.Substring(1, 1));

        if (canGetAward == 1)
        {
            // This only reveals the button; a reply other than 1 leaves it as it was.
            awardButton.SetActive(true);
        }
    }

    private void soundSliderFunc(GameObject obj)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);

        // The flip must happen before the value is read below, so the mute state and flag follow
        // the new position rather than the old one.
        operation(soundSlider, sound, soundOnOffLabel);

        if (soundSlider.value > 0.8f)
        {
            RM_SoundManager.MuteSound(false);
        }
        else
        {
            RM_SoundManager.MuteSound(true);
        }

        // The stored flag uses the same 0.8 threshold as the mute call, so both always agree.
        RM_GlobalData.isSoundOn = soundSlider.value > 0.8f ? true : false;
    }

    private void modeSliderFunc(GameObject obj)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);

        operation(modeSlider, mode, modeOnOffLabel);

        if (modeSlider.value > 0.8f)
        {
            RM_GlobalData.isWorkMode = true;
        }
        else
        {
            RM_GlobalData.isWorkMode = false;
        }

        // The flag ends up the same as the if/else above sets it.
        RM_GlobalData.isWorkMode = modeSlider.value > 0.8f ? true : false;
    }

    private void musicSliderFunc(GameObject obj)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);

        operation(musicSlider, music, musicOnOffLabel);

        if (musicSlider.value > 0.8f)
        {
            RM_SoundManager.MuteMusic(false);
        }
        else
        {
            RM_SoundManager.MuteMusic(true);
        }

        RM_GlobalData.isMusicOn = musicSlider.value > 0.8f ? true : false;
    }

    private void showSliderFunc(GameObject obj)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);

        operation(showSlider, show, showOnOffLabel);

        RM_GlobalData.isButtonVisible = showSlider.value > 0.8f ? true : false;
    }

    /// <summary>
    /// The 0.8 threshold sits between the two values this method writes, so each call reliably
    /// toggles. For example, 0.9 becomes 0.02 and shows OFF, then 0.02 becomes 0.9 and shows ON.
    /// </summary>
    private void operation(UISlider slider, GameObject button, UILabel label)
    {
        if (slider.value > 0.8f)
        {
            slider.value = 0.02f;
            TweenPosition.Begin(button, 0.1f, new Vector3(-28f, 11f, 0f));
            label.text = "OFF";
        }
        else
        {
            slider.value = 0.9f;
            TweenPosition.Begin(button, 0.1f, new Vector3(53f, 11f, 0f));
            label.text = "ON";
        }
    }

    private void close(GameObject obj)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);

        Destroy(gameObject);
    }

    private void animPlay(GameObject obj)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);

        // The backdrop is turned on before the animation prefab is created; the prefab is created
        // without a parent.
        blackBoard.SetActive(true);
        Instantiate(preAnim);
    }

    private void notice(GameObject obj)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);
        GameObject watchMovie = (GameObject)Instantiate(preNotice);
        // The panel goes under the object tagged UIroot, and its scale is reset because
        // reparenting keeps world scale.
        watchMovie.transform.parent = GameObject.FindGameObjectWithTag("UIroot").transform;
        watchMovie.transform.localScale = Vector3.one;
    }

    private void award(GameObject obj)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);

        GameObject award = (GameObject)Instantiate(preAwardKeyPanel);
        award.transform.parent = GameObject.FindGameObjectWithTag("UIroot").transform;
        award.transform.localScale = Vector3.one;
        award.transform.localPosition = Vector3.zero;
    }
}

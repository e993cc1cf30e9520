/*
 * Plays one tutorial group step by step, with each step's operateType choosing its mode. Type 0
 * shows a text line with a character portrait, and OnClick advances it. Any other type highlights
 * a named UI element with a hand hint and leaves advancing to continueTutorial; a type 2 step
 * moves straight to the next step from there. Highlighting copies the element into the tutorial
 * panel above the cover, and continueTutorial destroys that copy. When the steps run out, the view
 * deactivates itself and calls completeTutorial on the TutorialDialogController above it.
 */
using UnityEngine;
using System.Collections.Generic;

public class mTutorialView : MonoBehaviour {
    
    public List<RM_Config.TutorialText> mTutorial;
    
    /// <summary>
    /// Index of the next step to show; every display increments it, so after step 0 is shown it is
    /// 1.
    /// </summary>
    public byte index = 0;
    
    /// <summary>
    /// False only for an operateType 2 step, which is advanced by continueTutorial rather than by
    /// OnClick.
    /// </summary>
    public bool isContinue;
    public bool isLight = false;
    
    public UILabel text;
    
    public UISprite sprite;
    
    public Transform target;
    public GameObject handHint;
    private GameObject mHandHint;
    private GameObject mBtn;
    
    public GameObject textPanel;
    public GameObject rolePanel;

    public GameObject blackBg;
    
    public GameObject cover;
    
    public Transform panel;
    /// <summary>
    /// While true, OnClick ignores clicks; setHandHint, Update and continueTutorial clear it.
    /// </summary>
    public bool isWaiting = false;
    
    /// <summary>
    /// Set when a highlighted element is not in the scene yet, so Update keeps looking for it every
    /// frame.
    /// </summary>
    private bool waitForBtnShow = false;
    
    public void showTutorial (List<RM_Config.TutorialText> mTutorial)
    {
        this.mTutorial = mTutorial;
        cover.SetActive(true);
        isLight = mTutorial[0].operateType == 0 ? false : true;
        isContinue = mTutorial[0].operateType == 2 ? false : true;
        index = 0;
        if (isLight) {
            hideDialog();
            setHandHint();
        }
        else {
            setDialog(mTutorial[0]);
            showDialog();
        }
        // Incrementing after the display is what makes index point to the following step.
        index ++;
    }
    
    private void OnClick()
    {
        if (isWaiting) {
            return ;
        }
        // Highlight steps and waiting steps advance through continueTutorial, not through a click
        // on the view.
        if (isLight || !isContinue) {
            return ;
        }
        if (index < mTutorial.Count) {
            isLight = mTutorial[index].operateType == 0 ? false : true;
            isContinue = mTutorial[index].operateType == 2 ? false : true;
            if (isLight) {
                hideDialog();
                setHandHint();
            }
            else {
                setDialog(mTutorial[index]);
                showDialog();
            }
            index ++;
        }
        else {
            // Past the last step, the view hides itself and hands completion to the controller.
            gameObject.SetActive(false);
            transform.GetComponentInParent<TutorialDialogController>().completeTutorial();
        }
    }
	// Update is called once per frame
	void Update () 
	{
	    // Retries the pending step's element each frame. setHandHint stepped index back, so
	    // mTutorial[index] is that step, and the increment below moves past it once it is found.
	    if (waitForBtnShow) {
            target = lightBtn(mTutorial[index].uiElement);
	        if (target != null) {
                waitForBtnShow = false;
	            
                mHandHint.SetActive(true);
                mHandHint.transform.position = target.position;
                mHandHint.transform.parent = this.transform;
        
                index ++;
	            
                if (isWaiting) {
                    isWaiting = false;
                }
            }
        }
	}

    private void setDialog(RM_Config.TutorialText tutorial)
    {
        text.text = tutorial.textString;
        sprite.spriteName = "Role_h" + tutorial.charId;
    }
    
    private void setHandHint()
    {
        // mHandHint is created before lightBtn is called; lightBtn only locks the copy when
        // the hint already exists.
        if (mHandHint == null) {
            mHandHint = (GameObject)GameObject.Instantiate(handHint);
        }
        target = lightBtn(mTutorial[index].uiElement);
        if (target == null) {
            mHandHint.SetActive(false);

            // These four elements can appear late, so index is stepped back to cancel the caller's
            // increment while Update waits. For step 0, the byte index wraps from 0 to 255 and the
            // caller's increment brings it back to 0.
            if ((mTutorial[index].uiElement.Equals("PutInBtn")) || (mTutorial[index].uiElement.Equals("PackButton")) || (mTutorial[index].uiElement.Equals("endLevelUpPanel")) || (mTutorial[index].uiElement.Equals("guize"))) {
                index --;
                waitForBtnShow = true;
                return ;
            }
            // Any other missing element turns the step into a plain clickable one, so the next
            // OnClick moves on.
            isLight = false;
            isContinue = true;
            
            return ;
        }
        mHandHint.SetActive(true);
        mHandHint.transform.position = target.position;
        mHandHint.transform.parent = this.transform;
        
        if (isWaiting) {
            isWaiting = false;
        }
    }
    
    private void setHandHint(Transform t)
    {
        if (mHandHint == null) {
            mHandHint = (GameObject)GameObject.Instantiate(handHint);
        }
        mHandHint.SetActive(true);
        mHandHint.transform.position = t.position;
        mHandHint.transform.parent = this.transform;
        
        if (isWaiting) {
            isWaiting = false;
        }
    }
    
    /// <summary>
    /// Copies the named object and returns the original's transform, where the hand hint is then
    /// placed; returns null if GameObject.Find finds no active object with that name.
    /// </summary>
    public Transform lightBtn(string name)
    {
        GameObject t =  GameObject.Find(name);
        if (t == null) {
            return null;
        }
        if (name.Equals("BoxBtn4") || name.Equals("PetChipBtn")) {
            cover.SetActive(false);
        }
        if (name.Equals("PutInBtn") || name.Equals("PackButton")) {
            cover.SetActive(true);
        }
        // Parenting the copy to the original with zeroed local position and unit scale puts it
        // exactly over the original. Reparenting to panel keeps that world placement but draws the
        // copy in the tutorial panel.
        mBtn  = GameObject.Instantiate(t) as GameObject;
        mBtn.transform.parent = t.transform;
        mBtn.transform.localScale = Vector3.one;
        mBtn.transform.localPosition = Vector3.zero;
        mBtn.transform.parent = panel;
        if (mHandHint != null) {
            mBtn.AddComponent<RM_TutorialBtnLock>().setTarget(t.transform,mHandHint.transform);
        }
        
        if (t.transform.FindChild("NEW") != null && !t.name.Equals("RoleButton") && !t.name.Equals("CH") && !t.transform.parent.name.Equals("rolebg")){
            t.transform.FindChild("NEW").gameObject.SetActive(false);
            mBtn.transform.FindChild("NEW").gameObject.SetActive(false);
            mBtn.transform.FindChild("NEW").gameObject.SetActive(true);
            t.transform.FindChild("NEW").gameObject.SetActive(true);
        }
        
        // The copy's Star panel gets depth 30 and sorting order 11; for mTask copies the panel
        // gets 10 and its star 11, so the star sorts above.
        if (mBtn.transform.FindChild("Star") != null) {
            mBtn.transform.FindChild("Star").GetComponent<UIPanel>().depth = 30;
            mBtn.transform.FindChild("Star").GetComponent<UIPanel>().sortingOrder = 11;
        }

        if (mBtn.name.Contains("mTask")) {
            mBtn.GetComponent<UIPanel>().sortingOrder = 10;
            mBtn.transform.GetChild(0).GetChild(3).FindChild("Star").GetComponent<UIPanel>().sortingOrder = 11;
        }

        if (mBtn.name.Contains("GroupRules")) {
            mBtn.GetComponent<UIPanel>().sortingOrder = 5;
        }
        
        return t.transform;
    }
    
    /// <summary>
    /// Performs the same copy-and-raise as lightBtn for an object already in hand, without the
    /// name-based cover toggling or the mTask and GroupRules sorting.
    /// </summary>
    public Transform lightBtnObj(GameObject btn)
    {
        mBtn  = GameObject.Instantiate(btn) as GameObject;
        mBtn.transform.parent = btn.transform;
        mBtn.transform.localScale = Vector3.one;
        mBtn.transform.localPosition = Vector3.zero;
        mBtn.transform.parent = panel;
        if (mHandHint != null) {
            mBtn.AddComponent<RM_TutorialBtnLock>().setTarget(btn.transform,mHandHint.transform);
        }
            
        if (btn.transform.FindChild("NEW") != null && !btn.name.Equals("RoleButton") && !btn.name.Equals("CH") && !btn.transform.parent.name.Equals("rolebg")){
            btn.transform.FindChild("NEW").gameObject.SetActive(false);
            mBtn.transform.FindChild("NEW").gameObject.SetActive(false);
            mBtn.transform.FindChild("NEW").gameObject.SetActive(true);
            btn.transform.FindChild("NEW").gameObject.SetActive(true);
        }
        
        if (mBtn.transform.FindChild("Star") != null) {
            mBtn.transform.FindChild("Star").GetComponent<UIPanel>().depth = 30;
            mBtn.transform.FindChild("Star").GetComponent<UIPanel>().sortingOrder = 11;
        }
        
        return btn.transform;
    }
    
    /// <summary>
    /// Ends the current highlight. A type 2 step becomes continuable, and OnClick runs at once to
    /// show the next step or finish. Otherwise the group finishes only if index has passed the last
    /// step, e.g. 3 steps with index 3; if not, it waits for the next OnClick.
    /// </summary>
    public void continueTutorial()
    {
        mHandHint.SetActive(false);
        Destroy(mBtn);
        isLight = false;
        if (!isContinue) {
            isContinue = true;
            isWaiting = false;

            OnClick();
        }
        else {
            isWaiting = false;
            if (index + 1 > mTutorial.Count) {
                gameObject.SetActive(false);
                transform.GetComponentInParent<TutorialDialogController>().completeTutorial();
            }
        }
    }
    
    private void hideDialog()
    {
        textPanel.SetActive(false);
        rolePanel.SetActive(false);
    }
    
    private void showDialog()
    {
        textPanel.SetActive(true);
        rolePanel.SetActive(true);
    }

}

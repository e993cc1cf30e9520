/*
 * On each left click that hits a collider, reads the current step's mode from the mTutorialView on
 * its parent and advances the tutorial. When the click landed on this object, it first sends
 * tutorialOnly to the highlighted target, or opens item info for item icons.
 */
using UnityEngine;

public class mTutorialLight : MonoBehaviour {
    private Camera c;
    private bool isContinue = true;
    private bool isLight;
    
    private mTutorialView view;
    
    void Start()
    {
        // Raycasts use the first camera in Camera.allCameras.
        c = Camera.allCameras[0];
        view = transform.parent.GetComponent<mTutorialView>();
    }
    
    void Update()
    {
        if (Input.GetMouseButtonDown(0)) {
            Ray ray = c.ScreenPointToRay (Input.mousePosition);
            RaycastHit hit;
            // Clicks that hit no collider are ignored entirely.
            if (Physics.Raycast(ray, out hit)) {
                
                isContinue = view.isContinue;
                isLight = view.isLight;
                if (isContinue) {
                    if (view.target == null) {
                        view.continueTutorial();
                        return ;
                    }
                    // In continue mode any hit advances. Only a hit on this object also triggers
                    // the target, and targets named NameCard or DailyCompetionList, or containing
                    // mTask, are never triggered.
                    if (hit.collider.gameObject == this.gameObject && !view.target.gameObject.name.Equals("NameCard") && !view.target.gameObject.name.Equals("DailyCompetionList") && !view.target.gameObject.name.Contains("mTask")) {
                        try {
                            view.target.gameObject.SendMessage("tutorialOnly");
                        }
                        catch (UnityException e) {
                            Debug.LogWarning(e.Message);
                        }
                        view.continueTutorial();
                    }
                    else {
                        view.continueTutorial();
                    }
                }
                else if (isLight){ 
                    // In highlight-only mode, only a hit on this object advances; other hits do
                    // nothing.
                    if (hit.collider.gameObject == this.gameObject) {
                        if (view.target == null) {
                            view.continueTutorial();
                            return ;
                        }
                        if (!view.target.gameObject.CompareTag("ItemIco")) {
                            try {
                                view.target.gameObject.SendMessage("tutorialOnly");
                            }
                            catch (UnityException e) {
                                Debug.LogWarning(e.Message);
                            }        
                        }
                        else {
                            // Item icons are not triggered; instead, their ItemParameter guid is
                            // sent to showItemInfo on the Accessoy(Clone) object.
                            GameObject.Find("Accessoy(Clone)").SendMessage ("showItemInfo",view.target.GetComponent<ItemParameter>().itemGuid);
                        }
                        view.continueTutorial();
                    }
                }
            }
        }
    }
    
    public void continueTutorial()
    {
        view.continueTutorial();
    }
}

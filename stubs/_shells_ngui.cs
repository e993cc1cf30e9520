// TEMPORARY shells (to be replaced by the NGUI / iTween stand-ins)
using UnityEngine;
public class UIWidget : MonoBehaviour {}
public class UILabel : UIWidget {}
public class UISprite : UIWidget {}
public class UIAtlas : MonoBehaviour {}
public class UISlider : MonoBehaviour {}
public class UIScrollView : MonoBehaviour {}
public class UIToggle : MonoBehaviour {}
public class UIPopupList : MonoBehaviour {}
public class UIInput : MonoBehaviour {}
public class UIWrapContent : MonoBehaviour { protected virtual void UpdateItem(Transform item, int index){} }
public class UIPanel : MonoBehaviour {}
public class UIGrid : MonoBehaviour {}
public class UIEventListener : MonoBehaviour { public delegate void VoidDelegate(GameObject go); }
public class UICenterOnChild : MonoBehaviour { public virtual void Start(){} public virtual void Recenter(){} }
public class UIButton : MonoBehaviour {}
public class UIPlayTween : MonoBehaviour {}

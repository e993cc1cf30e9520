using UnityEngine;

public class RM_IconInfo : MonoBehaviour
{
	[HideInInspector]
	public byte[] type;
	[HideInInspector]
	public uint[] param;

	void OnPress(bool isPressed)
	{
		// If press ...
		if (isPressed)
		{
			// Show the info panel if there is any type specified
			if (type != null && type.Length > 0 && !RM_IconInfoController.instance.infoPanelIsActive())
				RM_IconInfoController.instance.showInfoPanel(type, param, transform.position);
		}
		else
			RM_IconInfoController.instance.hideInfoPanel();
	}
}

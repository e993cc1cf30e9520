using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// class use to createRole&&&createCar etc
/// </summary>
public class RoleManager : MonoBehaviour {

	private static Dictionary<string, int> userRole = null;
	private static Dictionary<string, int> petRole = null;

	/// <summary>
	/// Builds a menu display copy of vehicle carId from the prefab "Car/Car{carId}". Its
	/// RM_CarManager is switched off, and a ControlParticle with sort 30 is added.
	/// </summary>
	public static GameObject createCar (byte carId)
	{
		GameObject car = Instantiate (Resources.Load ("Car/Car" + carId)) as GameObject;
		car.GetComponent<RM_CarManager> ().enabled = false;
		car.AddComponent<ControlParticle> ().sort = 30;
		return car;
	}		

	/// <summary>
	/// A petId of 0 means no pet, and the method returns null, so callers must check before using
	/// the result.
	/// </summary>
	public static GameObject createPet (byte petId)
	{
		if (petId > 0) {
			GameObject petObj = Instantiate (Resources.Load ("Pet/Prefebs/Pet" + petId)) as GameObject;
			petObj.transform.parent = GameObject.FindGameObjectWithTag ("UIroot").transform;
			petObj.transform.localPosition = new Vector3 (400, -60, 0);
			petObj.transform.localScale = new Vector3 (160, 160, 0);
			// Only the second child is hidden, and only when the prefab has more than one child.
			if (petObj.transform.childCount > 1) {
				petObj.transform.GetChild (1).gameObject.SetActive (false);
			}
			return petObj;
		}
		return null;
	}

	/// <summary>
	/// A clothId of 0 loads the bare role prefab named by roleId; any other value loads that
	/// cloth's uiResource.
	/// </summary>
	public static GameObject createRole (string rolePosition, byte roleId, byte clothId)
	{
		GameObject role;
		if (clothId == 0) {		
			role = Instantiate (Resources.Load ("Cloths/Menu/" + roleId)) as GameObject;	
		} else {
			role = Instantiate (Resources.Load ("Cloths/Menu/" + RM_ConfigCloth.GetConfigCloth (clothId).uiResource)) as GameObject;
		}
		role.tag = "Role";
		role.AddComponent<RoleAnimationController> ();
		GameObject roleShine = Instantiate (Resources.Load ("Cloths/Menu/Shine")) as GameObject;
		roleShine.transform.parent = role.transform;
		// Roles 5 and 6 and cloths with id 11 or more need the shine raised to height 6; all
		// others use 1.5.
		if (roleId == 5 || roleId == 6 || clothId >= 11) {
			roleShine.transform.localPosition = new Vector3 (0, 6, 1);
		} else {
			roleShine.transform.localPosition = new Vector3 (0, 1.5f, 1);
		}
		role.transform.parent = GameObject.FindGameObjectWithTag ("UIroot").transform;
		// An unmatched rolePosition leaves the model wherever it was created.
		switch (rolePosition) {
		case "Main":
			role.transform.position = new Vector3(0.9f,-0.4f,-1);
			// The "Main" prefab must carry a BoxCollider, or this line throws.
			role.GetComponent<BoxCollider>().enabled = false;	
			break;
		case "Role":
			role.transform.position = new Vector3(-0.57f,-0.4f,-1);
			break;
		case "Accessory":
			role.transform.position = new Vector3(-0.9f,-0.37f,-1);
			break;
		// Carousel slots hide the shine and give it render queue 3001. The CH slots step 0.98
		// apart in x: -1.0, -0.02, 0.96, 1.94.
		case "RoleCH1":
			role.transform.position = new Vector3(-1.0f,-0.48f,-1);
			roleShine.GetComponent<ControlParticle>().renderQueue = 3001;
			roleShine.SetActive(false);
			break;
		case "RoleCH2":
			role.transform.position = new Vector3(-0.02f,-0.48f,-1);
			roleShine.GetComponent<ControlParticle>().renderQueue = 3001;
			roleShine.SetActive(false);
			break;
		case "RoleCH3":
			role.transform.position = new Vector3(0.96f,-0.48f,-1);
			roleShine.GetComponent<ControlParticle>().renderQueue = 3001;
			roleShine.SetActive(false);
			break;
		case "RoleCH4":
			role.transform.position = new Vector3(1.94f,-0.48f,-1);
			roleShine.GetComponent<ControlParticle>().renderQueue = 3001;
			roleShine.SetActive(false);
			break;
		case "RoleJL1":
			role.transform.position = new Vector3(-1.0f,-0.35f,-1);
			roleShine.GetComponent<ControlParticle>().renderQueue = 3001;
			roleShine.SetActive(false);
			break;
		case "RoleJL2":
			role.transform.position = new Vector3(0,-0.35f,-1);
			roleShine.GetComponent<ControlParticle>().renderQueue = 3001;
			roleShine.SetActive(false);
			break;
		case "RoleJL3":
			role.transform.position = new Vector3(1f,-0.35f,-1);
			roleShine.GetComponent<ControlParticle>().renderQueue = 3001;
			roleShine.SetActive(false);
			break;						
		}
		return role;
	}

	/// <summary>
	/// Puts every role model under one holder tagged "Role", each at the origin and inactive, so
	/// the caller chooses which one to show. Cloths use artResource here, not uiResource. An empty
	/// array leaves a holder with only the shine.
	/// </summary>
	public static void createRoles (string rolePositin, RM_GlobalData.RoleInfo[] roles)
	{
		GameObject roleObj=new GameObject();
		roleObj.tag = "Role";
		roleObj.transform.parent = GameObject.FindGameObjectWithTag ("UIroot").transform;
		GameObject roleShine = Instantiate (Resources.Load ("Cloths/Menu/Shine")) as GameObject;
		roleShine.transform.parent = roleObj.transform;
		roleShine.transform.localPosition = new Vector3 (0, 0.5f, 1);

		foreach (RM_GlobalData.RoleInfo _role in roles) {
			GameObject role;
			if (_role.clothId == 0) {		
				role = Instantiate (Resources.Load ("Cloths/Menu/" + _role.roleId)) as GameObject;	
			} else {
				role = Instantiate (Resources.Load ("Cloths/Menu/" + RM_ConfigCloth.GetConfigCloth (_role.clothId).artResource)) as GameObject;
			}
			role.transform.parent=roleObj.transform;
			role.transform.localPosition=Vector3.zero;
			role.SetActive(false);
		}
		switch (rolePositin) {
		case "Role":
			roleObj.transform.position = new Vector3(-0.57f, -0.2f, -1);
			break;
		case "Accessory":
			roleObj.transform.position = new Vector3(-0.9f, -0.4f, -1);
			break;
		}
	}
}

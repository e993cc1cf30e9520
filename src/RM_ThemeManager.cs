/*
 * Swaps between visual themes. Change picks one, replaces the instantiated background under the
 * given parent and records its terrain and gap sprites. Apply then walks a transform tree and puts
 * those sprites on objects named terrain and ForeGapGO.
 */
using UnityEngine;

public class RM_ThemeManager : MonoBehaviour {

	public	ThemeData[]	themeData;
	public Vector3 position = new Vector3(5.5f, 3, 0);
	
	ThemeData	currentTheme;
	
	public	int		Id	{
		get { return currentTheme.id; }
	}
	
	public	void	Change (Transform parent, int id = -1) {
		int i = 0;
		// Random pick. If it repeats the current id and another theme exists, the next index is
		// taken with wraparound: 3 of 4 goes to 0.
		if (id == -1) {
			i = Random.Range (0, themeData.Length);
			if (themeData[i].id == currentTheme.id && themeData.Length > 1) {
				i = (i + 1) % themeData.Length;
			}
		}
		if(i < themeData.Length) {
			// Detached first because Destroy only takes effect at the end of the frame.
			if (currentTheme.background != null) {
				currentTheme.background.transform.parent = null;
				Destroy (currentTheme.background);
			}	
			ThemeData theme = themeData[i];
			
			if (theme.background != null) {
				//需要生成背景
				currentTheme.background = (GameObject) Instantiate (theme.background, position, Quaternion.identity);
				currentTheme.background.name = theme.background.name;
				currentTheme.background.transform.parent = parent;
			}
			
			currentTheme.terrain 	= theme.terrain;
			currentTheme.gap 		= theme.gap;
			
			currentTheme.id			= theme.id;
		}
	}
		
	// Use this for Apply fever theme or normal.
	public	void	Apply (Transform child) {		
		// Only SpriteRenderer objects are changed, but every descendant is visited.
		Renderer render = child.GetComponent<Renderer>();
		SpriteRenderer sprite = render as SpriteRenderer;
		if(sprite) {
			if (child.name == "terrain") {
				sprite.sprite = currentTheme.terrain;
			}
			else if (child.name == "ForeGapGO") {
				sprite.sprite = currentTheme.gap;
			}
		}
		
	
		// Traverse child
		for (int i = 0; i < child.childCount; i++) {
			Apply (child.GetChild(i));
		}
	}
}

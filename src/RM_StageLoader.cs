/*
 * Measures and instantiates stage prefabs. A block's length comes from the x scale of a child
 * named Ruler. Load clones a prefab at once. AsyncLoad builds an inactive empty root and fills it
 * over several frames: each top-level child becomes an empty copy, and each grandchild is cloned
 * under it at one per frame.
 */
using UnityEngine;
using System.Collections;

public class RM_StageLoader : MonoBehaviour {

    public static float GetStageLength(GameObject obj) {
        float length = 0.0f;
        // A null object, or one with no direct Ruler child, gives a length of 0.
        if (obj != null) {
            Transform ruler = obj.transform.FindChild("Ruler");
            if (ruler != null) {
                length = ruler.localScale.x;
            }
        }
        return length;
    }

    public void Load(GameObject prefab, Transform parent, out GameObject loadedObject) {
        loadedObject = Instantiate(prefab) as GameObject;
        loadedObject.name = prefab.name;
        loadedObject.transform.parent = parent;
        // Both loaders leave the root inactive.
        loadedObject.SetActive(false);
    }

    public Coroutine AsyncLoad(GameObject prefab, Transform parent, out GameObject loadedObject) {
        loadedObject = new GameObject(prefab.name);
        loadedObject.transform.parent = parent;
        loadedObject.SetActive(false);
        // Yield on the returned Coroutine to wait until every grandchild exists.
        return StartCoroutine(instantiateGameObjectAsync(prefab.transform, loadedObject.transform));
    }

    IEnumerator instantiateGameObjectAsync(Transform prefab, Transform parent) {
        for (int i = 0; i < prefab.childCount; i ++) 
        {
		    Transform child = prefab.GetChild(i);
            GameObject cloned = new GameObject(child.name);
            Transform clonedTransform = cloned.transform;
            // Copies the world position, local scale and active state, but not the rotation,
            // before parenting; setting Transform.parent keeps the world position.
            clonedTransform.position = child.position;
            clonedTransform.localScale = child.localScale;
            clonedTransform.gameObject.SetActive(child.gameObject.activeSelf);
	        clonedTransform.parent = parent;
            yield return StartCoroutine(instantiateGroupOrCellAsync(child, clonedTransform));
	    }
    }

    IEnumerator instantiateGroupOrCellAsync(Transform prefab, Transform parent) {
	    for (int i = 0; i < prefab.childCount; i ++) 
        {
		    Transform child = prefab.GetChild(i);
            GameObject cloned = Instantiate(child.gameObject) as GameObject;
            cloned.name = child.name;
            Transform clonedTransform = cloned.transform;
            clonedTransform.position = child.position;
            clonedTransform.localScale = child.localScale;
            clonedTransform.gameObject.SetActive(child.gameObject.activeSelf);
	        clonedTransform.parent = parent;
            // Waits one frame after each clone, so a large block loads across many frames.
            yield return null;
	    }
    }
}

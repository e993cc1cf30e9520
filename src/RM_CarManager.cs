/*
 * Attaches a swinging head to a Spine runner's car in the Game scene. Awake strips and disables
 * the object in any other scene, so Start and Update never run there. Start finds the bone named
 * head and loads the head prefab for the parent runner's role and clothes. Update then keeps that
 * head on the bone each frame.
 */
using UnityEngine;

public class RM_CarManager : MonoBehaviour {
	private SkeletonAnimation skeletonAnimation;
	private Spine.Bone bone;
	private Transform head;
	// Use this for initialization
	void Awake()
	{
		if(!Application.loadedLevelName.Equals("Game"))
		{
			// Counting down from childCount destroys every child, from the last at index
			// childCount - 1 down to index 0.
			for(int i = transform.childCount; i > 0; i--)
			{
				Destroy(transform.GetChild(i-1).gameObject);
			}
			enabled = false;
		}
	}
	void Start () {
		string headBoneName = "head";
		skeletonAnimation = GetComponent<SkeletonAnimation>();
		for(int i = 0;i<skeletonAnimation.skeleton.Bones.Count;i++)
		{
			if(headBoneName.Equals(skeletonAnimation.skeleton.Bones[i].ToString()))
			{
				bone = skeletonAnimation.skeleton.Bones[i];
				break;
			}
		}

		if(bone != null && transform.parent != null)
		{
			// The prefab path comes from the parent's RM_Runner, so roleID 2 with clothId 1 loads
			// Role/Head2_1.
			GameObject go = Instantiate(Resources.Load("Role/Head" + transform.parent.GetComponent<RM_Runner>().roleID + "_" + transform.parent.GetComponent<RM_Runner>().clothId)) as GameObject;
			go.transform.parent = transform;
			head = go.transform;
			// The head rocks back and forth between -15 and 15 degrees around z.
			TweenRotation tw = head.gameObject.AddComponent<TweenRotation>();
			tw.from = new Vector3(0,0,-15);
			tw.to = new Vector3(0,0,15);
			tw.style = UITweener.Style.PingPong;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(head != null){
			// Places the head at the bone's world position, moved 0.2 left and 0.15 up.
			head.localPosition = new Vector3(bone.worldX-0.2f,bone.worldY+0.15f,0);

		}
	}
}

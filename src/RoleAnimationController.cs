using UnityEngine;

public class RoleAnimationController : MonoBehaviour
{
	SkeletonAnimation anim;
	
	void Start()
	{
		anim = transform.GetComponent<SkeletonAnimation>();

	anim.loop = false;
		
		// "show" plays once on track 0. When its EndTime passes, "animation" starts looping on
		// track 1.
		float length = anim.state.SetAnimation(0,"show",false).EndTime;
		Invoke("NextAnimation", length);
	}
	
	void NextAnimation()
	{
		anim.state.SetAnimation(1,"animation",true);
	}
}

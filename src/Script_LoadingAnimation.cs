using UnityEngine;

public class Script_LoadingAnimation : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
#if UNITY_IPHONE
        foreach (ParticleEmitter e in GetComponentsInChildren<ParticleEmitter>())
        {
            e.Emit(100);
        }
#endif
    }
	
    // Update is called once per frame
    void Update ()
    {
        
    }
}

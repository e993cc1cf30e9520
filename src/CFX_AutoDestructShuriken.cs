using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;
	
	/// <summary>
	/// Runs again on every enable, so a deactivated effect is checked again when it is reused.
	/// </summary>
	private void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}
	
	private IEnumerator CheckIfAlive ()
	{
		while(true) {
			yield return new WaitForSeconds(0.5f);
			// Polled every 0.5 s; IsAlive(true) also counts child particle systems.
			if(!GetComponent<ParticleSystem>().IsAlive(true))
			{
				if(OnlyDeactivate) {
					gameObject.SetActive(false);
				} else {
					UnityEngine.Object.Destroy( gameObject );
				}
				break;
			}
		}
	}
}

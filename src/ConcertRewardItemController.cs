/*
 * Plays a particle effect for 1.5 seconds, then hides it and shows the received panel. After that
 * it runs the callback, if one was set through setCallback. setAnimation does nothing.
 */
using UnityEngine;

public class ConcertRewardItemController : MonoBehaviour
{
	private Animation _animation;
	public GameObject _receivedPanel;
	public GameObject _particleSystem;
	
	private ParticleSystemEndCallback callback = null;
	
	public delegate void ParticleSystemEndCallback();
	
	public void setAnimation(string animationName)
	{
	}
	
	/// <summary>
	/// 让时间粒子显示
	/// </summary>
	public void showParticleSystem()
	{
		_particleSystem.SetActive (true);
		// The method is invoked by name, so setParticleSystem must keep that name.
		Invoke("setParticleSystem", 1.5F);
	}
	
	private void setParticleSystem()
	{
		_particleSystem.SetActive (false);
		
		//Show the reward
		_receivedPanel.SetActive (true);
		
		//Callback
		if( callback != null )
		{
			// Only one callback is kept: setCallback replaces any earlier one, and null means
			// nothing is called.
			callback();
		}
	}
	
	public void setCallback(ParticleSystemEndCallback callback)
	{
		this.callback = callback;
	}
}

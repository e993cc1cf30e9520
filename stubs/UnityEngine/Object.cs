// Stand-in for Unity's engine (UnityEngine.Object): not the real engine, a plain object model that lets the game's scripts run.
namespace UnityEngine
{
	public class Object
	{
		public string name;

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}
	}
}

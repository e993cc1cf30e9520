/// <summary>
/// The stage at a distance (RM_StageParameter.getParameter): the speed and difficulty the stage
/// blocks are chosen by, and the speed the runner runs at.
/// </summary>
public class StageParam {
	public float speed;
	public float difficulty;
	public float realSpeed;
}

using UnityEngine;

public class BloodMove : MonoBehaviour {
	float x;
    float y;
    float x1;
    float x2;
    float y1;
    float y2;
    bool start = false;
	
	// Update is called once per frame
	void Update () 
    {
        if (start)
        {
            x += (x2 - x1) / 30;
            y += (y2 - y1) / 30;
            transform.position = new Vector3(x, y, 0);
            // Only y ends the flight, so the target must lie above the start.
            if (y >= y2)
            {
                end();
            }
        }
	}
    /// <summary>
    /// Flies from t1's screen position to t2's position in 30 equal steps, one per frame.
    /// </summary>
    public void setT(Transform t1, Transform t2)
    {
        //动画起点
        x1 = RM_ScoreNumber.gameToScreen(t1).x;
        x2 = t2.position.x;
        y1 = RM_ScoreNumber.gameToScreen(t1).y;
        y2 = t2.position.y;
        x = x1;
        y = y1;
        start = true;
    }

    void end()
    {
        Destroy(this.gameObject); 
    }
    
}

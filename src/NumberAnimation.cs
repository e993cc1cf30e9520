/*
 * Plays a score reveal on a row of child digit sprites. setAnimation activates the object and
 * starts wait, which shows one child per digit, then lets Update flicker random digits 0 to 9 with
 * a looping sound for two seconds. Afterwards it writes the real digits and repositions the grid.
 */
using System.Collections;
using UnityEngine;
/// <summary>
/// 处理随机数
/// </summary>
public class NumberAnimation : MonoBehaviour
{
    private int i;
    private bool isAnimation;
    void Start()
    {
    }
    void Update() {
        if (isAnimation) {
            // Shares field i with wait; wait is suspended in its two-second yield while
            // isAnimation is true, so the two loops never interleave.
            for (i=0;i<transform.childCount;i++) {
                transform.GetChild(i).GetComponent<UISprite>().spriteName = string.Empty + UnityEngine.Random.Range(0, 10);
            }
        }
    }
    public void setAnimation(uint score)
    {
        gameObject.SetActive(true);
        StartCoroutine(wait(score));
    }
    /// <summary>
    /// 产生随机数
    /// </summary>
    /// <returns></returns>
    IEnumerator wait(uint score) {
        string s = score.ToString() + string.Empty;
        // Shifts left 10 units per extra digit to keep the row centred; a 3-digit score gives x =
        // -20.
        transform.localPosition = new Vector3((-10 * (s.Length - 1)), 2, 0);
        // Needs at least as many child digit sprites as the score has digits. Digits beyond that
        // are hidden.
        for (i = 0; i < s.Length; i ++ ) {
            transform.GetChild(i).gameObject.SetActive(true);
        }
        for (; i < transform.childCount; i++) {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        isAnimation = true;
        RM_SoundManager.PlaySound("score", true);
        yield return new WaitForSeconds(2f);
        isAnimation = false;
        RM_SoundManager.StopSound();
        for (i = 0; i < s.Length; i++) {
            // Each digit character becomes a sprite name, so the atlas needs sprites named "0" to
            // "9".
            transform.GetChild(i).GetComponent<UISprite>().spriteName = s[i] + string.Empty;
        }
        GetComponent<GridContainer>().Reposition();
    }
}

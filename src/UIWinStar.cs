/*
 * Shows a result of 0 to 3 stars by setting the CanvasGroup alpha of the first num fire/star pairs
 * to 1 and the rest to 0. Both lists need three entries, each with a CanvasGroup; num 0 or less
 * hides all, and 3 or more shows all.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIWinStar : MonoBehaviour {

    /// <summary>
    /// 火焰
    /// </summary>
    public List<GameObject> fireList;

    /// <summary>
    /// 星星
    /// </summary>
    public List<GameObject> starList;

    public void setStarNum(int num)
    {
        for (int i = 0; i < 3; i++)
        {
            if(i < num)
            {
                fireList[i].GetComponent<CanvasGroup>().alpha = 1;
                starList[i].GetComponent<CanvasGroup>().alpha = 1;
            }
            else
            {
                fireList[i].GetComponent<CanvasGroup>().alpha = 0;
                starList[i].GetComponent<CanvasGroup>().alpha = 0;
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}

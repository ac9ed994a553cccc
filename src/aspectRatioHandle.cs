using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shifts this element right on screens narrower than 16:9, then turns itself off.
/// </summary>
public class aspectRatioHandle : MonoBehaviour 
{
	void Start () 
	{
		float current = (float)Screen.width/(float)Screen.height;	//Current aspect ratio
		float ideal   = 16f/9f;										//'Correct' aspect ratio

		//200 units at 1.0 = 360 units at default. -> 1.7777778 at 200 units = 0.44444445 at default-> screen at 200
		float difference = 200 * (ideal - current)/0.44444445f;		//Difference scaled to pixels

		RectTransform rectTrans = GetComponent<RectTransform>();
		rectTrans.localPosition += Mathf.Max(difference, 0) * Vector3.right;

		// Past 150 units the screen is narrow enough that the text needs a smaller size.
		if(difference > 150)
		{
			//UI is controlled by inspector, so just accesses the text fielcd
			transform.parent.FindChild("text").GetComponent<Text>().fontSize = 62;
		}

		this.enabled = false;
	}
}

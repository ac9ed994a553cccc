/*
 * Reads the saved previous level and, if none is saved, loads scene 10 at once. Otherwise it waits
 * 20 frames, fades fadeObject's alpha out over 60 frames, waits 50, and fades it back in over
 * about 80 before loading that level's "name" scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class gameIntro : MonoBehaviour 
{
	private int pl;
	public GameObject fadeObject;
	private Material fade;

	void Start()
	{
		fade = fadeObject.transform.GetComponent<MeshRenderer>().material;
		pl = PlayerPrefs.GetInt ("previousLevel");
		if(pl == 0)
		{
			pl = 10;
			SceneManager.LoadScene(pl.ToString());
		}
		else if(pl%10 == 0)
		{
			// Multiples of ten above 10 drop by one, so 20 loads "19name".
			if(pl > 10)
				pl--;
			StartCoroutine(LoadScene());
		}
		else
			StartCoroutine(LoadScene());
	}

	private IEnumerator LoadScene()
	{
		int count;

		for(count = 0; count < 20; count++)
		{
			yield return null;
		}
		Color textCol = fade.color;
		textCol.a = 1f;
		while(textCol.a > 0.0166666668f)
		{
			textCol.a -= 0.0166666668f;
			fade.color = textCol;
			yield return null;
		}
		for(count = 0; count < 50; count++)
		{
			yield return null;
		}
		while(textCol.a < 0.9875f)
		{
			textCol.a += 0.0125f;
			fade.color = textCol;
			yield return null;
		}
		SceneManager.LoadScene(pl.ToString()+"name");
	}
}

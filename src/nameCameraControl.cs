/*
 * Fades a text mesh in and out, then loads the scene whose name is this scene's name with "name"
 * removed, so "level1name" would load "level1".
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class nameCameraControl : MonoBehaviour
{
    TextMesh textMesh;
    Color textCol;

    void Start()
    {
        // Fixes the frame rate at 30 so the frame-counted fade lasts a set time.
        Application.targetFrameRate = 30;
        textMesh = GetComponent<TextMesh>();
        textCol = textMesh.color;
        textCol.a = 0.0f;
        textMesh.color = textCol;
        StartCoroutine(FadeInOut());
    }

    IEnumerator FadeInOut()
    {
        // Waits 20 frames, fades in by 1/60 per frame for about 60 frames, then fades out by 1/80
        // per frame, clamping at zero so the loop ends exactly.
        for (int i = 0; i < 20; i++)
        {
            yield return null;
        }
        while (textCol.a < 1.0f)
        {
            textCol.a += 1.0f / 20 / 3;
            textMesh.color = textCol;
            yield return null;
        }
        while (textCol.a > 0.0f)
        {
            if (textCol.a - 1.0f / 20 / 4 > 0.0f)
            {
                textCol.a -= 1.0f / 20 / 4;
            }
            else
            {
                textCol.a = 0.0f;
            }
            textMesh.color = textCol;
            yield return null;
        }
        var sceneToLoad = SceneManager.GetActiveScene().name.Replace("name", string.Empty);
        SceneManager.LoadScene(sceneToLoad);
    }
}

/*
 * Plays the start transition: the play button hides itself, then the spotlight closes from
 * maxLightAngle to 1 degree and reopens to minLightAngle, each over seenTime seconds, before the
 * Main scene loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Buttons : MonoBehaviour {
    public Light spotLight;
    public float minLightAngle;
    public float maxLightAngle;
    public float seenTime = 1;

	public void playButton()
    {
        StartCoroutine(playEnum());
        GameObject.Find("Canvas/Button").SetActive(false);
    }

    IEnumerator playEnum()
    {
        spotLight.spotAngle = maxLightAngle;
        float step = 0;
        while (step < 1)
        {
            step += Time.deltaTime / seenTime;
            spotLight.spotAngle = Mathf.Lerp(maxLightAngle, 1, step);
            yield return null;
        }
        // Snaps to the exact end value, since step usually overshoots 1 on the last frame.
        spotLight.spotAngle = 1;
        step = 0;
        while (step < 1)
        {
            step += Time.deltaTime / seenTime;
            spotLight.spotAngle = Mathf.Lerp(1, minLightAngle, step);
            yield return null;
        }
        spotLight.spotAngle = minLightAngle;
        yield return new WaitForSeconds(0.35f);
        SceneManager.LoadScene("Main");
    }
}

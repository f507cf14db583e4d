/*
 * Turns the red image fully opaque on StartFade, then lowers its alpha by deltaTime times
 * fadeSpeed each Update, never below 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeRed : MonoBehaviour
{
	public float fadeSpeed = 1f;
	Image img;

	void Awake()
	{
		img = GetComponent<Image>();
		img.color = new Color(1, 0, 0, 0);
	}

	public void StartFade()
	{
		img.color = new Color(1, 0, 0, 1);
	}

	void Update()
	{
		float a = img.color.a - Time.deltaTime * fadeSpeed;
		img.color = new Color(1, 0, 0, a < 0 ? 0 : a);
	}
}

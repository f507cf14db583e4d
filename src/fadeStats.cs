/*
 * Blinks the attached Image, dimming it for each period's first half and counting sas down once
 * per period.
 */
using UnityEngine;
using UnityEngine.UI;

public class fadeStats : MonoBehaviour
{
	// How many times the stat icon still flashes.
	public int sas;
	public float flashTime = 0.5f;
	Image img;
	float t;

	void Awake()
	{
		img = GetComponent<Image>();
	}

	void Update()
	{
		if (sas > 0)
		{
			t += Time.deltaTime;
			// With flashTime 0.5, alpha is 0.2 until t reaches 0.25, then 1.
			img.color = new Color(1, 1, 1, t < flashTime / 2 ? 0.2f : 1f);
			if (t >= flashTime)
			{
				t = 0;
				sas--;
			}
		}
	}
}

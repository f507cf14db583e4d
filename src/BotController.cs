using UnityEngine;

public class BotController : MonoBehaviour
{
	// wolf, bear or stag: the kill missions count each kind.
	public string kind;
	public float healthCurrent;

	void Update()
	{
		if (healthCurrent <= 0)
		{
			if (kind == "wolf") PlayerController.Instance.currentWofs++;
			else if (kind == "bear") PlayerController.Instance.currentBear++;
			else if (kind == "stag") PlayerController.Instance.currentStag++;
			Destroy(gameObject);
		}
	}
}

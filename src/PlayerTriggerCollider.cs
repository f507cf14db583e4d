/*
 * Keeps the tag and object of the last collider to enter, and clears both on any exit.
 */
using UnityEngine;

public class PlayerTriggerCollider : MonoBehaviour
{
	public string coltag;
	public GameObject colobj;

	void OnTriggerEnter(Collider other)
	{
		coltag = other.tag;
		colobj = other.gameObject;
	}

	void OnTriggerExit(Collider other)
	{
		coltag = null;
		colobj = null;
	}
}

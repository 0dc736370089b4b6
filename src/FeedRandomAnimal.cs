/*
 * Each time this object is enabled, one animal picked at random from Animals is activated; the
 * array needs at least one entry.
 */
using UnityEngine;

public class FeedRandomAnimal : MonoBehaviour {

	public GameObject[] Animals;

	void OnEnable()
	{
		Animals [Random.Range (0, Animals.Length)].SetActive (true);
	}
}

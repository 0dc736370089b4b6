/*
 * Randomly dresses a character on start, giving each optional prop, books in hand and a bag, its
 * own 50% chance to show.
 */
using UnityEngine;

public class BooksPos : MonoBehaviour {

	public GameObject Books;
	public GameObject Bag;

	// Use this for initialization
	void Start () {
		// The integer Random.Range excludes its upper bound, so this yields only 0 or 1.
		int random = Random.Range (0, 2);
		if (Books != null && random==0) {
			GetComponent<Animator> ().SetTrigger ("BooksInHand");
			Books.SetActive(true);
		} else if (Books != null) {
			Books.SetActive(false);
		}
		if (Bag != null) {
			random=Random.Range(0,2);
			if(random==0)
			{
			  Bag.SetActive(true);
			}else
			{
				Bag.SetActive(false);
				}
				}
	}
	
}

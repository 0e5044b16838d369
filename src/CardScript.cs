/*
 * On a click, plays the hold sound, flips the card's Held flag and makes the held marker match it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CardScript : MonoBehaviour, IPointerClickHandler  {

	public Card Card;
	public GameObject HeldGameObject;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Call after any change to Card.Held so the marker matches.
	/// </summary>
	public void ShowOrHideHeld()
	{
		if (Card.Held)
		{
			HeldGameObject.SetActive(true);
		}
		else
		{
			HeldGameObject.SetActive(false);
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		GameControl.Instance.GetComponent<AudioSource>().PlayOneShot(GameControl.Instance.HoldCardSound);
		Card.Held = !Card.Held;
		ShowOrHideHeld();
	}
}

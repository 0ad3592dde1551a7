/*
 * Runs one shared popup: each Popup call sets its texts and stores the callback that its buttons
 * answer. Purchases, ads, achievements and scores are passed on to their services. Tunes holds
 * tuning values set at startup, and Tune reads zero for missing names.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class Menus : MonoBehaviour
{
	public GameObject PopupMenu;
	public Text PopupText, PopupButton0Text, PopupButton1Text;
	public static string PlayerName;
	public static Dictionary<string, float> Tunes = new Dictionary<string, float>();
	Action<bool> Answer;
	Game game => GetComponent<Game>();

	public virtual void Popup(string text, string yes, string no, Action<bool> answer)
	{
		PopupMenu.SetActive(true);
		PopupText.text = text;
		PopupButton0Text.text = yes;
		PopupButton1Text.text = no;
		game.PopupButton0.interactable = game.PopupButton1.interactable = true;
		Answer = answer;
	}

	public virtual void Popup(string text, Action<bool> answer)
	{
		Popup(text, "OK", "", answer);
		// The second button is disabled, so only the single OK answer can be chosen.
		game.PopupButton1.interactable = false;
	}

	public virtual void Popup(string text, float delay)
	{
		StartCoroutine(Delayed());
		IEnumerator Delayed()
		{
			yield return new WaitForSeconds(delay);
			// After the delay, shows an OK popup whose answer does nothing.
			Popup(text, Which => { });
		}
	}

	public virtual void PopupAnswer(bool Which)
	{
		PopupMenu.SetActive(false);
		game.PopupNameEntry.gameObject.SetActive(false);
		// A later Popup replaces Answer, so only the newest popup's callback runs.
		Answer(Which);
	}

	public virtual void Purchase(string id)
	{
		// The fifth character of the id, read as a digit, indexes IAPAmounts: an id whose fifth
		// character is 3 adds IAPAmounts[3] gold.
		if(Billing.Purchase(id)) game.AddCurrency(game.IAPAmounts[id[4] - '0']);
		else Popup("The purchase failed.", Which => { });
	}

	public virtual void FirstAd() { Ads.Shown++; }
	public virtual void Achievement(string id, int percent) { GameServices.Achievements.TryAdd(id, percent); }

	public static void HighScore(string board, int score) => GameServices.Scores[board] = score;
	public static float Tune(string name) => Tunes.GetValueOrDefault(name);

	public static Vector2 Position(Vector2 position, float value, bool editX = true, bool editY = false)
	{
		if(editX) position.x = value;
		if(editY) position.y = value;
		// Vector2 is a copy, so the caller must use the returned value.
		return position;
	}
}

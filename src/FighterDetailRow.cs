/*
 * Fills one label/value row of the fighter details panel, either as text or as a strip of rarity
 * stars, and shows only the group that is in use.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FighterDetailRow : MonoBehaviour {

	public Text infoTitleTxt;
	public Text infoValueTxt;
	public Image[] starsImgs;
	public Image backgroundImg;
	public GameObject starsGrp;

	public void Initialize(string _infoKey, string _value, bool _showBg){
		infoTitleTxt.text = RebornLocalization.Get(_infoKey);
		// The critical chance is parsed as a fraction and shown as a percentage, so "0.25" becomes
		// "25%"; float.Parse throws on text that is not a number.
		infoValueTxt.text = _infoKey.Equals("CRITICAL_CHANCES") ? (float.Parse(_value) * 100.0f).ToString() + "%" : _value;
		backgroundImg.enabled = _showBg;
		
		starsGrp.gameObject.SetActive(false);
		infoValueTxt.gameObject.SetActive(true);
	}

	public void Initialize(Rarity _rarity, bool _showBg){
		infoTitleTxt.text = RebornLocalization.Get("_RARITY");

		for (int i = 0; i < starsImgs.Length; i++)
			starsImgs[i].gameObject.SetActive(i <= (int)_rarity);

		backgroundImg.enabled = _showBg;

		starsGrp.gameObject.SetActive(true);
		infoValueTxt.gameObject.SetActive(false);
	}
}

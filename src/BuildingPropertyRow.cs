/*
 * Fills one row of a building's property panel with a current value, an optional next-level gain,
 * a label, an icon and two level bars. Each public Initialize variant formats its own value and
 * next texts, then calls CommonInitialize, which sizes the bars from the building's level, sets
 * label, icon and hammer, shows the row and hides the bonus text. SetBonus therefore has to be
 * called after an Initialize call, or the bonus it shows is hidden again. A next value of -1 means
 * there is no next level.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingPropertyRow : MonoBehaviour
{
	public Text value;
	public Text nextValue;
	public Text message;
	public Slider barCurrent;
	public Slider barNext;
	public Image icon;
	public Image hammerImg;
	public string tooltipKey;
	public Text bonus;
	
	FENLAREXTooltipButton btn;
	
	/// <summary>
	/// Level rows show ranks: both values go to the rank lookup minus one, so a level of 1 is
	/// looked up as 0.
	/// </summary>
	public void InitializeLvlRow(Building _building, 
															string _message,
															Sprite _sprite, 
															int _value, 
															int _nextValue,
															int _maxValue,
															string _tooltipKey)
	{
		if(_nextValue == -1)
		{
			nextValue.gameObject.SetActive(false);
		}
		else
		{
			nextValue.text = FighterManager.Instance.GetReadableRankAndMetaLevel(_nextValue - 1);
		}
		
		this.value.text = FighterManager.Instance.GetReadableRankAndMetaLevel(_value - 1);
		CommonInitialize(_building, _message, _sprite, _value, _nextValue, _maxValue, _tooltipKey);
	}
	
	public void InitializeIntRow(Building _building, 
															string _message,
															Sprite _sprite, 
															int _value, 
															int _diffValue,
															int _maxValue,
															string _tooltipKey,
															bool _isProduction = false,
															bool _percentage = false,
	                            bool _inverse = false)
	{
		InitializeFloatRow(_building, _message, _sprite, _value, _diffValue, _maxValue, _tooltipKey, _isProduction, _percentage, _inverse);
	}
	
	public void InitializeFloatRow(Building _building, 
															string _message,
															Sprite _sprite, 
															float _value, 
															float _nextValue,
															float _maxValue,
															string _tooltipKey,
															bool _isProduction = false,
															bool _percentage = false,
      		                    bool _inverse = false)
	{
    // The gain is hidden when there is no next level (-1) or the value already equals the maximum.
    if(_nextValue == -1 || (_value == _maxValue))
		{
			nextValue.gameObject.SetActive(false);
		}
		else
		{
			float diff = 0;
			// With _inverse the shown figures are one minus the given ones, and the gain is that
			// inverted next value rather than a difference; a next value of 0.2 becomes 0.8 and
			// reads 80% as a percentage.
			if(_inverse)
			{
				_nextValue = 1f - _nextValue;
				diff = _nextValue;
			}
			else
			{
				diff = (_nextValue - _value);
			}
			if(_percentage == false)
			{
				// "#,#0" rounds to whole numbers with group separators, and commas then become
				// dots, so a gain of 1234.6 reads +1.235 under a culture whose group separator is
				// a comma.
				nextValue.text = string.Format("+{0:#,#0}", diff).Replace(",", ".");
			}
			else
			{
				// Percentage gains are multiplied by 100 and carry no plus sign: 0.05 reads 5%.
				nextValue.text = string.Format("{0:#,#0}%", diff*100).Replace(",", ".");
			}
		}

		if (_inverse)
		{
			_value = 1f - _value;
		}
		if(_percentage == false)
    {
      value.text = string.Format("{0:N0}", _value).Replace(",", ".");
    }
    else
    {
      value.text = string.Format("{0:N0}%", _value*100).Replace(",", ".");
    }
		CommonInitialize(_building, _message, _sprite, _value, _nextValue, _maxValue, _tooltipKey, _isProduction, _inverse);
	}
	public void InitializeXpRow(Building _building, 
															string _message,
															Sprite _sprite, 
															int _currentExp, 
															int _nextExp,
															int _totalExp,
															string _tooltipKey)
	{
		// At max XP the value text shows the localized max label and the next text is hidden;
		// otherwise only the gain is shown, so 1500 reads +1,500 with n0 under a comma culture.
		if(_nextExp == -1)
		{
			value.text = RebornLocalization.Get("_MAX");
			value.gameObject.SetActive(true);
			nextValue.gameObject.SetActive(false);
		}
		else
		{
			value.gameObject.SetActive(false);
			nextValue.text = "+" + _nextExp.ToString("n0");
		}
		CommonInitialize(_building, _message, _sprite, _currentExp, _nextExp, _totalExp, _tooltipKey);
	}
	
	private void CommonInitialize(Building _building, 
															string _message,
															Sprite _sprite, 
															float _value, 
															float _nextValue,
															float _maxValue,
															string _tooltipKey,
															bool _isProduction = false,
	                            bool _inverse = false)
	{
		// Bars are fractions of the level count, and numLvl is a float so the division keeps its
		// fraction: level 3 of 5 levels gives a current bar of 0.6 and a next bar of 0.8.
		int currentLvl = _building.GetLevel();
		int nextLvl = currentLvl + 1;
		float numLvl = _building.buildTaskProperty.levels.Length;
		
		//Calculate bar length for the current and next level
		float barBaseLength = currentLvl / numLvl;
		float barNextLengthAddition = nextLvl / numLvl;
		
		barCurrent.value = barBaseLength;
		// Only the top level gives exactly 1; the next bar is then hidden and the bonus text moves
		// under the value text, 20 units to its right.
		if (barBaseLength == 1)
		{
			barNext.gameObject.SetActive(false);
			//if there aint a next lvl we gonna show the bonus without +number at the end of the bar
			if(bonus != null)
			{
				bonus.transform.SetParent(value.transform);
				bonus.transform.localPosition = Vector3.right * 20f;
			}
		}
		else
		{
			barNext.value = barNextLengthAddition;
		}
		
		message.text = RebornLocalization.Get(_message);

		icon.sprite = _sprite;
		tooltipKey = _tooltipKey;
		//Update Details panel
		hammerImg.gameObject.SetActive(_isProduction);
		gameObject.SetActive(true);
		if(bonus != null)
		{
			bonus.gameObject.SetActive(false);
		}
	}

	public void SetBonus(float _bonus)
	{
		// A bonus of zero or less leaves the text as it is; 0.15 is rounded to 15 and passed as
		// the localized argument.
		if(_bonus > 0)
		{
			bonus.gameObject.SetActive(true);
			bonus.text = RebornLocalization.Get("_BONUS", new string[]{Mathf.RoundToInt(_bonus*100f).ToString()});
			bonus.color = CityHud.Instance.bonusTextColor;
		}
	}
}

/*
 * Extends the building selection window for a sculptor statue; both methods cast myBuilding to
 * SculptorStatue, so the selected building must be one. Open lists the compatible building names,
 * cloned from a template, unless the bonus is global. CreateRows writes the description, the bonus
 * as a percentage and the statue's special property. Close destroys the cloned names kept in
 * buildingNameTexts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FENLAREXSculptorStatueSelectedWindow : FENLAREXBuildingSelectedWindow
{
    public Text description;
    public Text bonus;
    public Text specialProperty;
    public Image specialPropertyIcon;
    public GameObject compatibleBuildingsParent;
    public Text compatibleBuildingNameTemplate;
    List<Text> buildingNameTexts = new List<Text>();

    public override void Open(Building _selectedBuilding)
    {
        base.Open (_selectedBuilding);
        errorGrp.gameObject.SetActive(false);
        
        SculptorStatue statue = myBuilding as SculptorStatue;
        if ( statue.bonusIsGlobal)
        {
	        compatibleBuildingsParent.gameObject.SetActive(false);
        }
        else
        {
	        compatibleBuildingsParent.gameObject.SetActive(true);
	        // The template is active only while cloning, so each clone starts active, and the
	        // template is hidden afterwards.
	        compatibleBuildingNameTemplate.gameObject.SetActive(true);
	        foreach (Building building in statue.compatibleBuildings)
	        {
		        Text newText = Instantiate(compatibleBuildingNameTemplate);
		        newText.transform.SetParent(compatibleBuildingNameTemplate.transform.parent, false);
		        newText.text = string.Format("- {0}", RebornLocalization.Get(building.nameKey));
		        buildingNameTexts.Add(newText);
	        }
	        compatibleBuildingNameTemplate.gameObject.SetActive(false);
        }

    }

    protected override void CreateRows(int _nextLevel)
    {
        SculptorStatue statue = myBuilding as SculptorStatue;
        description.text = RebornLocalization.Get(myBuilding.descriptionKey);
        // A bonus value of 0.15 becomes 15 and is formatted with "0" as "15".
        float percentageBonus = statue.GetBonusValue() * 100f;
        bonus.text = RebornLocalization.Get("_BONUS", percentageBonus.ToString("0") );
        bonus.color = CityHud.Instance.bonusTextColor;
        
        string randomProperty = statue.GetStatueRandomProperty();
        if (randomProperty != null)
        {
            specialPropertyIcon.gameObject.SetActive(true);
            if (statue.bonusType == BonusTypes.FIGHTER_STATS)
            {
                // Text and sprite come from a FighterStatSO asset loaded from Resources under
                // Fighter Stats and named by the random property; they are filled only for
                // FIGHTER_STATS and only when the asset exists.
                string scriptableResource = string.Format("Fighter Stats/{0}", randomProperty);
                FighterStatSO resource = Resources.Load<FighterStatSO>(scriptableResource);
                if (resource != null)
                {
                    specialProperty.text = RebornLocalization.Get(resource.statType.ToString());
                    specialPropertyIcon.sprite = resource.sprite;
                }
            }
        }
        else
        {
            specialPropertyIcon.gameObject.SetActive(false);
        }
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);
        foreach (var text in buildingNameTexts)
        {
            Destroy(text.gameObject);
        }
        buildingNameTexts.Clear();
    }
}

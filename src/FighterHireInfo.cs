/*
 * Hire-list card for a candidate fighter. Initialize fills class, rarity, name, power, rank and
 * price. It renders a thumbnail from an async fighter instance, right away when the object is
 * active and again on each later show. Both the card and its info button open the fighter window
 * with the hiring costs. A non-empty result from the city's hire check switches the listed images
 * to the disabled material, and Close unhooks the show event and removes the async request.
 */
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.UI;

public class FighterHireInfo : MonoBehaviour
{
    public Image classImg;

    public Image resourceImg;

    public Image[] rarityImgs;

    public Text nameTxt;

    public Text powerTxt;

    public Text rankTxt;

    public Text priceTxt;

    public Thumbnail thumbnail;

    public Image[] imagesToDisable;

    public Material disabledMaterial;

    public RebornButton btn;

    public RebornButton infoBtn;

    public CityFighter fighter;

    public FENLAREXResourcesCollection[] hiringCosts;

    private Coroutine fighterCoroutine;

    private GameObject fighterGO;

    public FighterHireInfo Initialize(GladiatorResidence _residence, CityFighter _fighter)
    {
        fighter = _fighter;
        classImg.sprite = FighterManager.Instance.GetClassSprite(fighter.Data.type);
        // Icons past the fighter's rarity are dimmed to 0.2 alpha; a rarity value of 1 with five
        // icons dims indices 2, 3 and 4.
        for (int i = (int)fighter.Data.rarity + 1; i < rarityImgs.Length; i++)
        {
            rarityImgs[i].Alpha(0.2f);
        }
        hiringCosts = FighterManager.Instance.GetFighterPrice(fighter.Data, false);
        nameTxt.text = fighter.Data.name;
        powerTxt.text = fighter.GladiatorStats.GetPower(false).ToString();
        rankTxt.text = fighter.Data.GetCurrentRank(true).ToString();
        // Price text is only written for a single-resource cost, while the icon and its tilt
        // always read the first entry, so at least one cost is expected.
        if (hiringCosts.Length == 1)
        {
            priceTxt.text = hiringCosts[0].quantity.ToString();
        }
        resourceImg.sprite = FENLAREXResourcesManager.Instance.resourcesDefinition.GetResource(hiringCosts[0].type).sprite;
        // The hard-coin icon is tilted -15 degrees around Z; all other resource icons stay
        // upright.
        resourceImg.transform.localEulerAngles = (hiringCosts[0].type != ResourceTypes.HARD_COIN ? Vector3.zero : new Vector3(0f, 0f, -15f));
        if (base.gameObject.activeInHierarchy)
        {
            SetThumbnail();
        }
        thumbnail.onShow += new Thumbnail.OnShowHideEvent(SetThumbnail);
        btn.OnClickEvent += new RebornButton.SourceDelegate(OnInfoTouch);
        infoBtn.OnClickEvent += new RebornButton.SourceDelegate(OnInfoTouch);
        if (!string.IsNullOrEmpty(CityManager.Instance.CanHireFighter()))
        {
            ConfigureDisableMode();
        }
        return this;
    }

    public void Close()
    {
        thumbnail.onShow -= new Thumbnail.OnShowHideEvent(SetThumbnail);
        if (FighterManager.Instance != null)
        {
            FighterManager.Instance.RemoveAsyncRequest(GetAsyncId());
        }
    }

    private void ConfigureDisableMode()
    {
        Image[] images = imagesToDisable;
        for (int i = 0; i < images.Length; i++)
        {
            images[i].material = disabledMaterial;
        }
    }

    private string GetAsyncId()
    {
        // The "_HIRE_FIGHTER" suffix keeps this request separate from a roster card's request for
        // the same fighter id.
        return fighter.Data.id + "_HIRE_FIGHTER";
    }

    private void GladiatorHired(bool _hired)
    {
    }

    private void OnInfoTouch(GameObject _source)
    {
        CityHud.Instance.FighterWindow.OpenWithHiringFighter(fighter, hiringCosts);
    }

    private void SetThumbnail()
    {
        // The snapshot key is the fighter's visual prefab name with "_FULL" appended, built from
        // the data passed to the callback.
        FighterManager.Instance.InstantiateAsyncFighter(GetAsyncId(), fighter.Data, true, false, (GameObject go, FighterData data) => {
            thumbnail.TakeSnapshot(fighter.Data.id, go, string.Concat(data.visualPrefab, "_FULL"), true, new Vector2(), false);
        }, null, new FIGHTER_PREFABS[] { FIGHTER_PREFABS.VISUAL, FIGHTER_PREFABS.CITY });
    }
}

/*
 * Declares an abstract ranking entry holding a rank position, and a widget that shows an amount
 * with an icon. The widget can flag amounts the player cannot afford: SetWithQuantityCheck stores
 * the resource and compares it with the player's stock, recolouring the label and its outline.
 * While enabled, the widget checks again on each resources-modified event for the same type.
 * Initialize captures the default colours once, before any recolouring.
 */
using DG.Tweening;
using GameSparks.Api.Responses;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public abstract class FENLAREXRankingData
{
    public int rankPos;
}

public class FENLAREXResourceIconPair : MonoBehaviour
{
    public Text quantityLabel;
    public Image iconSprite;
    public Color noMoneyColor;
    public Color noMoneyBorderColor;
    public bool autoCheck = true;

    private Outline outline;
    private Color defaultColor;
    private Color defaultBorderColor;
    private bool initialized;

    public ResourcesCollection<ResourceTypes> Resource { get; private set; }
    private static readonly string FREE_LABEL = "_FREE";
    
    void Awake ()
    {
		Initialize();
    }
    
    /// <summary>
    /// Called from Awake and again from CheckAvailability, because a check can run on an object
    /// that has never been active; the flag keeps the defaults from being captured again after a
    /// recolour.
    /// </summary>
    public void Initialize()
    {
        if (initialized) return;
        
	    initialized = true;
	    outline = quantityLabel.GetComponent<Outline>();
	    defaultColor = quantityLabel.color;
	    if (outline != null)
	    {
		    defaultBorderColor = outline.effectColor;
	    }
    }

    void OnEnable()
    {
        // If there is no manager instance at enable time, the widget does not subscribe and does
        // not check again on later changes.
        if (FENLAREXResourcesManager.Instance != null)
        {
            FENLAREXResourcesManager.Instance.OnResourcesModified += HandleOnResourcesModified;
        }
    }

    void OnDisable()
    {
        if (FENLAREXResourcesManager.Instance != null)
        {
            FENLAREXResourcesManager.Instance.OnResourcesModified -= HandleOnResourcesModified;
        }
    }

    public void SetReward(RewardCollection _missionReward)
    {
        Set(_missionReward.quantity, _missionReward.rewardType.GetSprite());
    }

    public void Set(int _amount, Sprite _sprite)
    {
        // Zero shows the localized free label; other amounts show their magnitude, so -50 reads
        // "50".
        if (_amount != 0)
        {
            quantityLabel.text = Mathf.Abs(_amount).ToString();
        }
        else
        {
            quantityLabel.text = RebornLocalization.Get(FREE_LABEL);
        }
        if (_sprite != null)
        {
            iconSprite.gameObject.SetActive(true);
            iconSprite.sprite = _sprite;
            iconSprite.preserveAspect = true;
        }
        else
        {
            iconSprite.gameObject.SetActive(false);
        }
        gameObject.SetActive(true);
    }
    
    public void SetResource(ResourcesCollection<ResourceTypes> _resource, Sprite _sprite = null)
    {
        Resource = _resource;
        Set(_resource.quantity, _sprite);
        // Only the hard coin icon is tilted, and only when a sprite is passed.
        if (_sprite != null && _resource.type == ResourceTypes.HARD_COIN)
        {
            iconSprite.transform.eulerAngles = new Vector3(0, 0, -13);
        }
    }

    public void SetWithQuantityCheck(ResourcesCollection<ResourceTypes> _resource, Sprite _sprite = null)
    {
        SetResource(_resource, _sprite);
        CheckAvailability();
    }

    void CheckAvailability()
    {
        if (!autoCheck) return;
        
        Initialize();
        // Unaffordable when the stored quantity exceeds what the player owns: needing 100 with 80
        // owned gives noMoneyColor, while needing 80 with 80 owned restores the defaults.
        if (Resource.quantity > FENLAREXResourcesManager.Instance.GetResource(Resource.type))
        {
            quantityLabel.color = noMoneyColor;
            if (outline != null)
            {
                outline.effectColor = noMoneyBorderColor;
            }
        }
        else
        {
            quantityLabel.color = defaultColor;
            if (outline != null)
            {
                outline.effectColor = defaultBorderColor;
            }
        }        
    }

    void HandleOnResourcesModified(ResourceTypes _resource, int _oldQuantity, int _newQuantity, Transform _source)
    {
        // Resource stays null until SetResource, so events before then are ignored.
        if (Resource != null && _resource == Resource.type)
        {        
            CheckAvailability();
        }
    }
}

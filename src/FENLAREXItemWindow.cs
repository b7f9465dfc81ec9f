/*
 * Shows a detail window for one item, with an equipable view and a consumable view that share
 * widgets and are switched by canvas-group alpha. An Open overload stores the item, looks up its
 * prefab data through the item manager, and fills in name, level, rank, description, rarity stars
 * and cloned stat rows. A 3D model is loaded asynchronously and rendered into a texture, while a
 * 2D item loads a texture from Resources. Close destroys the stat rows, cancels a pending load,
 * cleans the forge bar and renderer, and raises OnCloseItemWindow.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class FENLAREXItemWindow : FENLAREXWindow
{
    #region Items

    /// <summary>
    /// ShowWindow shows or hides the two views only through the alpha of their canvas groups;
    /// itemImg, scrollFitter and starsBaseWidth are used by both views.
    /// </summary>
    [Header("ITEMS")] public CanvasGroup itemsCanvasGroup;
    public RenderTextureImage itemImg;
    public Text itemNameTxt;
    public Text levelTxt;
    public Text rank;
    public Image fighterClassImg;
    public Image specialItemImg;
    public StatDetail defaultStatDetail;
    public StatDetail maxStatDetail;
    public GameObject descriptionGrp;
    public Text descriptionTxt;
    public ScrollFitter scrollFitter;

    public RarityStars rarityStars;
    public FENLAREXForgeExperienceBar expBar;
    public FENLAREXForgeItemDetailBar forgeBar;
    public ForgeWeaponSO scriptableWeaponsData;
    /// <summary>
    /// Holds every stat row cloned by SetStats and SetMaxStats, so Close can destroy them and
    /// SetNewStatsWitAnimation can find rows by stat type.
    /// </summary>
    public List<StatDetail> statsList = new List<StatDetail>();
    public GameObject maxLevelGroup;
    
    public RebornButton locked;
    public Image lockedImage;
    public Sprite lockedSprite;
    public Sprite unlockedSprite;
    public GameObject forgeInfoGroup;
    public GameObject generalInfoGroup;


    public delegate void OnCloseDelegate(GameObject _source);

    /// <summary>
    /// Raised at the end of Close with this window's GameObject.
    /// </summary>
    public event OnCloseDelegate OnCloseItemWindow;
    /// <summary>
    /// Model instance created by the last finished 3D load; RemoveItem destroys it.
    /// </summary>
    public GameObject ItemGO { get; private set; }
    public List<FighterStatModifierSO.SerializableFighterStatModifier> stats = new List<FighterStatModifierSO.SerializableFighterStatModifier>();

    private ObjectRenderer objRenderer;
    /// <summary>
    /// Pending asynchronous model load; the load's callback sets it back to null once it completes
    /// with a model, so RemoveItem only kills a load still running.
    /// </summary>
    private SmartCoroutine itemCoroutine;
    private FighterWindow parent;
    /// <summary>
    /// Item last passed to the equipable Open; OnLockedClick toggles its lock.
    /// </summary>
    private EquipableItemData item;
    private EquipableItemPrefab itemPrefab;

    protected override void Awake()
    {
        base.Awake();
        // FindWithTag returns null when no object carries the tag, so the scene must contain the
        // tagged render camera with an ObjectRenderer before this window wakes.
        objRenderer = GameObject.FindWithTag("RenderToTextureCamera").GetComponent<ObjectRenderer>();
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);
        // Open adds OnLockedClick on every call, so this removal keeps the handler from being
        // attached twice after a close and reopen.
        locked.OnClickEvent -= OnLockedClick;

        // Both current-level and max-level rows are in statsList, so every clone is destroyed here
        // while the templates themselves stay.
        foreach (StatDetail row in statsList)
            Destroy(row.gameObject);

        statsList = new List<StatDetail>();

        // Cancels a load still in flight so its callback cannot set a texture after closing, then
        // destroys the rendered model.
        RemoveItem();
        forgeBar.Clean();
        if (objRenderer != null)
            objRenderer.Close(true);
        
        gameObject.SetActive(false);

        if (OnCloseItemWindow != null) OnCloseItemWindow(gameObject);
    }

    public void ToggleMaxStats(bool _option)
    {
        maxLevelGroup.SetActive(_option);
    }

    public void RemoveItem()
    {
        if (itemCoroutine != null)
            itemCoroutine.Kill();


        if (ItemGO != null)
        {
            Destroy(ItemGO);
        }
    }

    private void StatAnimation(Text _text, int _diff)
    {
        _diff = Mathf.RoundToInt(_diff);
        // Only positive gains animate; a zero or negative difference does nothing. For a _diff of
        // 3, a green copy of the label reading "+3" rises 0.55 units from its start over 2.5
        // seconds while fading out and scaling to 1.3, then it is destroyed.
        if (_diff > 0)
        {
            // Buttons stay non-interactable until the move tween completes and RestoreButtons runs
            // in its callback.
            BlockAllButtons();
            Color col = Color.clear;

            Vector3 movePosition = Vector3.zero;

            var diffLabel = string.Empty;

            if (_diff > 0)
            {
                col = Color.green;
                movePosition = Vector3.up;
                diffLabel = "+" + _diff.ToString();
            }

            Text newText = Instantiate(_text);

            newText.text = diffLabel;
            newText.color = col;
            // Parenting the copy under the original label with worldPositionStays false and then
            // copying the world position places it exactly over the value it annotates.
            newText.transform.SetParent(_text.transform, false);
            newText.transform.position = _text.transform.position;

            float animationTime = 2.5f;
            newText.transform.DOMove(movePosition * 0.55f, animationTime).SetRelative().SetEase(Ease.OutQuint).OnComplete(
                () =>
                {
                    Destroy(newText.gameObject);
                    RestoreButtons();
                });
            newText.DOFade(0, animationTime).SetEase(Ease.OutCubic);
            newText.transform.DOScale(1.3f, animationTime).SetEase(Ease.OutCubic);
        }
    }

    /// <summary>
    /// Buttons disabled by BlockAllButtons, waiting for RestoreButtons.
    /// </summary>
    private List<RebornButton> cachedBtns = new List<RebornButton>();

    public void BlockAllButtons()
    {
        // FindObjectsOfType returns only active loaded objects, so buttons on inactive objects are
        // neither blocked nor recorded.
        var btns = FindObjectsOfType<RebornButton>();
        if (cachedBtns == null)
            cachedBtns = new List<RebornButton>();

        foreach (var btn in btns)
        {
            btn.interactable = false;
            cachedBtns.Add(btn);
        }
    }

    public void RestoreButtons()
    {
        if (cachedBtns != null && cachedBtns.Count > 0)
        {
            foreach (var btn in cachedBtns)
            {
                // A recorded button may have been destroyed during the animation; Unity's null
                // check skips it.
                if (btn != null)
                    btn.interactable = true;
            }
            cachedBtns.Clear();
        }
    }
    

    public void OnLockedClick(GameObject _source)
    {
        // The item's current lock state decides the action, and the sprite is then set to show the
        // new state.
        if (item.locked)
        { 
            item.UnlockItem();
            lockedImage.sprite = unlockedSprite;
        }
        else
        {
            item.LockItem();
            lockedImage.sprite = lockedSprite;
        }
    }
    
    void ShowWindow(bool _isItem)
    {
        // The view that is not shown gets alpha 0 instead of being deactivated.
        itemsCanvasGroup.alpha = _isItem ? 1 : 0;
        consumablesCanvasGroup.alpha = _isItem ? 0 : 1;
    }
    
    public void Open(EquipableItemData _item)
    {
        base.Open();
        ShowWindow(true);
        item = _item;
        locked.OnClickEvent += OnLockedClick;
        if (item.locked)
            lockedImage.sprite = lockedSprite;
        else
            lockedImage.sprite = unlockedSprite;

        // itemPrefab holds the item's static data (type, stats, max forge level), looked up by
        // objPath; the stat setters below read it from this field.
        itemPrefab = FENLAREXEquipableItemManager.Instance.GetItemPrefabObjectData(item.objPath);

        // Scrap items show only basic information. The max-stat group is hidden after
        // SetBasicInformation because SetMaxStats, which it calls when passed false, turns that
        // group on.
        if(itemPrefab.equipmentInfo.type == EquipableType.SCRAP)
        {
            SetBasicInformation(item, false);
            ToggleMaxStats(false);
            forgeInfoGroup.SetActive(false);
            generalInfoGroup.SetActive(false);
        }
        else
        {
            ToggleMaxStats(true);
            forgeInfoGroup.SetActive(true);
            generalInfoGroup.SetActive(true);

            // Below max forge level the window shows current stats, the exp bar and the forge bar;
            // at max level SetWindowForMaxLevel drops the max-stat column.
            if (item.GetForgeLevel() != itemPrefab.equipmentInfo.maxForgeLevel)
            {
                SetBasicInformation(item, false);
                SetStats(item, item.GetForgeLevel(), defaultStatDetail);
                expBar.Initialize(item, scriptableWeaponsData);
                forgeBar.Initialize(item, itemPrefab);
            }
            else
                SetWindowForMaxLevel(item);
        }
        
        if (GameFSM.Instance.isSpectator)
        {
            locked.gameObject.SetActive(false);
        }
        else
        {
            locked.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Used after forging: _oldLevel is the level before forging, and _secondary is passed on to
    /// the exp bar.
    /// </summary>
    public void Open(EquipableItemData _item, int _oldLevel, List<EquipableItemData> _secondary)
    {
        base.Open();
        ShowWindow(true);
        item = _item;
        locked.OnClickEvent += OnLockedClick;
        if (item.locked)
            lockedImage.sprite = lockedSprite;
        else
            lockedImage.sprite = unlockedSprite;

        itemPrefab = FENLAREXEquipableItemManager.Instance.GetItemPrefabObjectData(item.objPath);
        
        if (item.GetForgeLevel() != itemPrefab.equipmentInfo.maxForgeLevel)
        {
            SetBasicInformation(item, false);
            // Rows are first filled with values at the old level so SetNewStatsWitAnimation can
            // read them back and animate the rise to the current level.
            SetStats(item, _oldLevel, defaultStatDetail);
            SetNewStatsWitAnimation(item);
            expBar.Initialize(item, _oldLevel, _secondary, scriptableWeaponsData);
            forgeBar.Initialize(item, itemPrefab);
        }
        else
            SetWindowForMaxLevelWithAnim(item, _oldLevel);

        // An opening while spectating may have hidden the lock.
        locked.gameObject.SetActive(!GameFSM.Instance.isSpectator);
    }

    /// <summary>
    /// At max level there is no higher level to compare with, so SetBasicInformation is told to
    /// skip SetMaxStats.
    /// </summary>
    public void SetWindowForMaxLevel(EquipableItemData _item)
    {
        SetBasicInformation(_item, true);
        SetStats(_item, _item.GetForgeLevel(), defaultStatDetail);
        expBar.InitializeAtMaxLevel(_item, scriptableWeaponsData);
        forgeBar.Initialize(_item, itemPrefab);
        ToggleMaxStats(false);
    }

    public void SetWindowForMaxLevelWithAnim(EquipableItemData _item, int _oldLevel)
    {
        SetBasicInformation(_item, true);
        SetStats(_item, _oldLevel, defaultStatDetail);
        SetNewStatsWitAnimation(_item);
        expBar.InitializeAtMaxLevel(_item, scriptableWeaponsData);
        forgeBar.Initialize(_item, itemPrefab);
        ToggleMaxStats(false);
    }

    /// <summary>
    /// Re-reads itemPrefab from _item, so it also works when called without Open; SetMaxStats below
    /// depends on that field.
    /// </summary>
    public void SetBasicInformation(EquipableItemData _item, bool _isMaxLevel)
    {
        gameObject.SetActive(true);
        itemPrefab = FENLAREXEquipableItemManager.Instance.GetItemPrefabObjectData(_item.objPath);
        itemNameTxt.text = RebornLocalization.Get(itemPrefab.equipmentInfo.itemKey);
        fighterClassImg.sprite = FighterManager.Instance.GetClassSprite(itemPrefab.equipmentInfo.canBeUsedBy);
        levelTxt.text = "LVL " + itemPrefab.equipmentInfo.GetRelativeLevel();
        descriptionTxt.text = RebornLocalization.Get(itemPrefab.equipmentInfo.itemDescriptionKey);
        // Hides the description block when the localized text is empty.
        descriptionGrp.SetActive(!string.IsNullOrEmpty(descriptionTxt.text));
        specialItemImg.gameObject.SetActive(_item.IsSpecial());

        SetEquipableRarityStars(rarityStars);
        // Shown one higher than the stored value, e.g. a minimumRankForEquip of 0 reads "1".
        rank.text = (itemPrefab.equipmentInfo.minimumRankForEquip + 1).ToString();

        if (_isMaxLevel)
            ToggleMaxStats(false);
        else
            SetMaxStats(_item, itemPrefab.equipmentInfo.maxForgeLevel, maxStatDetail);

        // Bounds are refreshed after the text has changed so the scroll area fits the new
        // description.
        scrollFitter.UpdateBounds();
        // Clears the previous image before a 2D texture is set or a 3D load starts.
        itemImg.Remove();

        if (itemPrefab.equipmentInfo.is2D)
        {
            itemImg.SetTexture(Resources.Load(itemPrefab.equipmentInfo.model.path) as Texture);
            itemImg.transform.localScale = Vector3.one;
        }
        else
        {
            itemImg.transform.localScale = Vector3.one;
            InstantiateAndRenderItem(_item,
                (go, tex) =>
                {
                    // The image's DragButton is handed to the OrbitalObject that the load added to
                    // the model.
                    go.GetComponent<OrbitalObject>().Btn = itemImg.GetComponent<DragButton>();
                    itemImg.SetTexture(tex);
                });
        }
    }
        
    /// <summary>
    /// Clones one row per stat that differs from its default, showing the value at _level, from
    /// itemPrefab's stat list, so itemPrefab must already hold this item's data. The template is
    /// active only while cloning, so the clones start active and the template is hidden again.
    /// </summary>
    public void SetStats(EquipableItemData _item, int _level, StatDetail _template)
    {
        _template.gameObject.SetActive(true);

            foreach (var stat in itemPrefab.equipmentInfo.stats)
            {
                if(!stat.IsDifferentFromDefault()) continue;
                
                Sprite statSprite = stat.statModifier.fighterStat.sprite;
                StatType statKey = stat.GetStatType();

                StatDetail statDetail = Instantiate(_template);
                
                statDetail.name = statKey.ToString();
                statDetail.transform.SetParent(_template.transform.parent, false);
                
                float statValue = stat.GetValue(_level);
                // The last argument is true for stats that are not additive.
                statDetail.Initialize(statSprite, statKey, statValue, !stat.isAdditive);
                statsList.Add(statDetail);
            }
            _template.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Uses the same cloning as SetStats, for the max-level column; it also turns maxLevelGroup on,
    /// and callers that want it hidden must hide it afterwards.
    /// </summary>
    public void SetMaxStats(EquipableItemData _item, int _level, StatDetail _template)
    {
        maxLevelGroup.SetActive(true);
        _template.gameObject.SetActive(true);
        foreach (var stat in itemPrefab.equipmentInfo.stats)
        {
            if(!stat.IsDifferentFromDefault()) continue;
               
            Sprite statSprite = stat.statModifier.fighterStat.sprite;
            StatType statKey = stat.GetStatType();

            StatDetail statDetail = Instantiate(_template);
                
            statDetail.name = statKey.ToString();
            statDetail.transform.SetParent(_template.transform.parent, false);

            float statValue = stat.GetValue(_level);
            statDetail.Initialize(statSprite, statKey, statValue, !stat.isAdditive);
            statsList.Add(statDetail);
        }
        _template.gameObject.SetActive(false);
    }

    public void InstantiateAndRenderItem(EquipableItemData _item, Action<GameObject, Texture> _callback)
    {
        // The plane is shown while the model loads and hidden once it has rendered.
        objRenderer.ShowPlane = true;
        
        itemCoroutine = FENLAREXEquipableItemManager.Instance.CreateItemAsync(_item, (EquipableItem obj) =>
        {
            // Unity reports a destroyed window as null, so a load that finishes after this window
            // is gone does nothing.
            if(this == null)
                return;
            
            if (_item == null)
                return;
            
            if(obj == null)
                return;

            ItemGO = obj.gameObject;
            var orbital = obj.gameObject.AddComponent<OrbitalObject>();
            orbital.autoRotation = true;

            objRenderer.ShowPlane = false;
            RectTransform imgRT = itemImg.GetComponent<RectTransform>();
            // The render texture is sized to the image's on-screen pixel size, measured through
            // the HUD camera.
            Vector2 size = ObjectRenderer.GetRectTransformSizeInPixels(CityHud.Instance.hudCamera, imgRT);
            Vector2 lightLevels = new Vector2(15, 1);
            float fov = 30f;
            var tex = objRenderer.OpenInstantiated(obj.gameObject, "DEFAULT_3D", (int) size.x, (int) size.y, lightLevels.x, lightLevels.y, fov);
            
            orbital.ToggleRotateAroundCenter();
            _callback.Invoke(obj.gameObject, tex);
            // Cleared so a later RemoveItem does not kill a load that has already finished.
            itemCoroutine = null;
        });
        itemCoroutine.Start();
    }
        
    /// <summary>
    /// For each changed stat, walks every row in statsList, including max-level rows. A row of the
    /// same type whose shown value is lower than the value at the current forge level gets a
    /// floating difference and the new value. For a row showing "12%", the last character is cut
    /// off and 12 is parsed; with a current value of 15, the row floats "+3" and then shows "15".
    /// </summary>
    public void SetNewStatsWitAnimation(EquipableItemData _item)
    {    
        stats = itemPrefab.equipmentInfo.stats;
        foreach (var stat in stats)
        {    
            if(!stat.IsDifferentFromDefault()) continue;
            
            // The value is truncated to an int before comparing, so 15.8 becomes 15.
            int statValue = (int)stat.GetValue(_item.GetForgeLevel());
            for (int i = 0; i < statsList.Count; i++)
            {
                int previousVal = 0;
                if (statsList[i].valueTxt.text.Contains("%"))
                {
                    
                    string val = statsList[i].valueTxt.text.Substring(0, statsList[i].valueTxt.text.Length - 1);
                    previousVal = int.Parse(val);
                }
                else
                    previousVal = int.Parse(statsList[i].valueTxt.text);

                if (stat.GetStatType() == statsList[i].statType && previousVal < statValue)
                {
                    StatAnimation(statsList[i].valueTxt, statValue - previousVal);
                    statsList[i].valueTxt.text = statValue.ToString();
                }
            }
        }
    }
    /// <summary>
    /// Width of the rarity stars for each rarity index. The rarity's integer value must be a valid
    /// index into this array, which has five entries unless changed in the inspector, or the lookup
    /// throws.
    /// </summary>
    public int[] starsBaseWidth = new int[5];
        
    public void SetEquipableRarityStars(RarityStars _rarityStars)
    {
        _rarityStars.SetRarity(itemPrefab.equipmentInfo.rarity);
        int rarity = (int)itemPrefab.equipmentInfo.rarity;
        int width = 0;
        width = starsBaseWidth[rarity];
        _rarityStars.GetComponent<RectTransform>().sizeDelta = new Vector2(width, 68);
    }

    #endregion

    #region Consumables
    [Header("CONSUMABLES")]
    public CanvasGroup consumablesCanvasGroup;
    public RarityStars rarityStarsConsumable;
    public Text consumableNameTxt;
    public Text consumableDescTxT;
    private ConsumableItemData itemConsumable;
    private ConsumableItemPrefab itemPrefabConsumable;
    
    /// <summary>
    /// Consumables have no lock, forge or stat rows; only the name, description, stars and image
    /// are set.
    /// </summary>
    public void Open(ConsumableItemData _item)
    {
        base.Open();
        ShowWindow(false);
        itemConsumable = _item;

        itemPrefabConsumable = FENLAREXConsumableItemManager.Instance.GetItemPrefabObjectData(itemConsumable.objPath);
        
        SetBasicInformation(itemConsumable, false);
    }
    
    public void SetBasicInformation(ConsumableItemData _item, bool _isMaxLevel)
    {
        gameObject.SetActive(true);
        
        itemPrefabConsumable = FENLAREXConsumableItemManager.Instance.GetItemPrefabObjectData(_item.objPath);
        ConsumableItemDefinition def = itemPrefabConsumable.GetConsumableItemDefinition();
        
        consumableNameTxt.text = RebornLocalization.Get(def.itemKey);
        consumableDescTxT.text = def.GetLocalizedDescription();

        SetConsumableRarityStars(rarityStarsConsumable);

        scrollFitter.UpdateBounds();
        itemImg.Remove();

        if (def.is2D)
        {
            itemImg.SetTexture(Resources.Load(def.model.path) as Texture);
            itemImg.transform.localScale = Vector3.one;
        }
        else
        {
            itemImg.transform.localScale = Vector3.one;
            InstantiateAndRenderItem(_item,
                (go, tex) =>
                {
                    go.GetComponent<OrbitalObject>().Btn = itemImg.GetComponent<DragButton>();
                    itemImg.SetTexture(tex);
                });
        }
    }
    
    /// <summary>
    /// Shares starsBaseWidth with the equipable view, indexed by the consumable's rarity.
    /// </summary>
    public void SetConsumableRarityStars(RarityStars _rarityStars)
    {
        var def = itemPrefabConsumable.GetConsumableItemDefinition();
        _rarityStars.SetRarity(def.rarity);
        
        int rarity = (int)def.rarity;
        int width = 0;
        width = starsBaseWidth[rarity];
        _rarityStars.GetComponent<RectTransform>().sizeDelta = new Vector2(width, 68);
    }
    
    /// <summary>
    /// Follows the same load steps as the equipable overload, but the model rotates around its
    /// pivot instead of its center.
    /// </summary>
    public void InstantiateAndRenderItem(ConsumableItemData _item, Action<GameObject, Texture> _callback)
    {
        objRenderer.ShowPlane = true;
        
        itemCoroutine = FENLAREXConsumableItemManager.Instance.CreateItemAsync(_item, (ConsumableItem obj) =>
        {
            if(this == null)
                return;
            
            if (_item == null)
                return;
            
            if(obj == null)
                return;
            
            ItemGO = obj.gameObject;
            var orbital = obj.gameObject.AddComponent<OrbitalObject>();
            orbital.autoRotation = true;

            objRenderer.ShowPlane = false;
            RectTransform imgRT = itemImg.GetComponent<RectTransform>();
            Vector2 size = ObjectRenderer.GetRectTransformSizeInPixels(CityHud.Instance.hudCamera, imgRT);
            Vector2 lightLevels = new Vector2(15, 1);
            float fov = 30f;
            var tex = objRenderer.OpenInstantiated(obj.gameObject, "DEFAULT_3D", (int) size.x, (int) size.y, lightLevels.x, lightLevels.y, fov);
            orbital.ToggleRotateAroundPivot();
            _callback.Invoke(obj.gameObject, tex);
            itemCoroutine = null;
        });
        itemCoroutine.Start();
    }
    #endregion
}

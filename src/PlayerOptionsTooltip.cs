/*
 * Small menu for another player, with buttons to visit their city or view their clan. Initialize
 * sets the player, places the menu and shows it. A new touch outside any UI element tagged
 * TooltipMenu hides it, as does either button once it has acted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerOptionsTooltip : MonoBehaviour
{
    private const string TOOLTIPTAGNAME = "TooltipMenu";

    public RebornButton visitCity;
    public RebornButton viewClan;
    public float offset;
    public FENLAREXRankingWindow mainWindow;


    private Clan userClan;
    private string userId;

    /// <summary>
    /// Click handlers are attached only while the menu is enabled, so a hidden menu gets no clicks
    /// and each enable adds them once.
    /// </summary>
    private void OnEnable()
    {
        visitCity.OnClickEvent += VisitCity_OnClickEvent;
        viewClan.OnClickEvent += ViewClan_OnClickEvent;
    }

    private void OnDisable()
    {
        visitCity.OnClickEvent -= VisitCity_OnClickEvent;
        viewClan.OnClickEvent -= ViewClan_OnClickEvent;
    }

    private void Update()
    {
        // A new touch on either of the first two fingers is tested against the UI under the
        // pointer. Touches that land inside the menu leave it open.
        if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            if(IsClickOutOfTooltip())
            {
                Hide();
            }
        }
        else if(Input.touchCount > 1 && Input.GetTouch(1).phase == TouchPhase.Began)
        {
            if(IsClickOutOfTooltip())
            {
                Hide();
            }
        }
    }


    public void Initialize(string _userId, Vector3 _position)
    {
        // The clan button shows only when a clan is found for this user.
        userClan = GetClanOfUser(_userId);
        userId = _userId;
        if(userClan != null)
        {
            viewClan.gameObject.SetActive(true);
        }
        else
        {
            viewClan.gameObject.SetActive(false);
        }
        gameObject.SetActive(true);
        // Places the menu offset units below the given world point.
        transform.position = _position - Vector3.up * offset;
    }

    
    #region BUTTONS
    private void ViewClan_OnClickEvent(GameObject _source)
    {
        CityHud.Instance.clanWindow.Open();
        CityHud.Instance.clanWindow.MyClanStateAsVisitor(userClan);
        Hide();
    }

    private void VisitCity_OnClickEvent(GameObject _source)
    {
        // An empty user id does nothing and leaves the menu open.
        if(!string.IsNullOrEmpty(userId))
        {
            VisitCityManager.instance.VisitCity(userId, "Ranking");
            Hide();
        }
    }
    #endregion
    private void Hide()
    {
        gameObject.SetActive(false);
    }
    private bool IsClickOutOfTooltip()
    {

        var pointerData = new PointerEventData(EventSystem.current);
        // Raycasts every UI element under Input.mousePosition.
        pointerData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointerData, results);

        bool outOfTooltip = true;
        for (int i = 0; i < results.Count; i++)
        {
            // Uses a substring match, so any tag containing TooltipMenu counts as inside. One hit
            // is enough, and no hits at all means outside.
            if (results[i].gameObject.tag.Contains(TOOLTIPTAGNAME))
            {
                outOfTooltip = false;
            }
        }        

        return outOfTooltip;
    }

    private Clan GetClanOfUser(string userId)
    {
        return null;
    }
}

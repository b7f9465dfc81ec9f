/*
 * Description panel that also closes, without animation, on a left mouse press.
 */
using UnityEngine;

public class SuscriptionDescriptionTooltip : GeneralDescriptionTooltip
{
    protected void Update()
    {

        if(Input.GetMouseButtonDown(0))
        {
            Hide(false);
        }
    }
}

/*
 * Maps the Escape key, which Unity also reports for the Android back button, to a back action for
 * the current screen. Update polls the key each frame and calls OnBackKeyPush, which ignores the
 * press during tutorials and transitions and otherwise acts on the game state.
 */
using System;
using UnityEngine;
using Reborn;

public class AndroidBackKey : MonoBehaviour
{

    private static Action<bool> _arb;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackKeyPush();
        }
    }

    public void OnBackKeyPush()
    {
        if (GameFSM.Instance.IsTutorialActive())
        {
            return;
        }

        FSM.FSMState currentState = GameFSM.Instance.fsm.GetCurrentState();

        if (GameFSM.Instance.IsTransitionAcitve())
        {
            return;
        }

        // An open window takes priority: the press is consumed even when that window cannot be
        // closed, so no state action runs behind it.
        if (FENLAREXWindow.GetCurrentOpenedWindow() != null)
        {
            FENLAREXWindow currentWindow = FENLAREXWindow.GetCurrentOpenedWindow();

            if (currentWindow.closeButton != null && currentWindow.closeButton.interactable)
            {
                currentWindow.Close(false);
            }

            return;
        }

        if (currentState == GameFSM.Instance.cityState)
        {
            // Quitting needs confirmation; answering no only closes the dialog.
            CityHud.Instance.yesNoWindow.Open((_yes) =>
            {
                if (_yes)
                {
                    Application.Quit();
                }
                else
                {
                    CityHud.Instance.yesNoWindow.Close(false);
                }
            }, "EXIT_TITLE", "EXIT_CONTENT");
        }
        else if (currentState == GameFSM.Instance.mapState)
        {
            GameFSM.Instance.GoToCityScene(null, null);
        }
        else if (currentState == GameFSM.Instance.combatState)
        {
            NewCombatHud hud = NewCombatHud.FindObjectOfType<NewCombatHud>();
            hud.surrenderButton.gameObject.GetComponent<SurrenderButton>().OnClickFromBackButton();
        }
    }
}

/*
 * Routes a menu selection to the five GameMenuButtonComponent fields of this partial class and
 * records the selection in buttonState. ModifyButtonState updates only the chosen button.
 * SetButtonState gives the chosen button state s and resets the other four to state 0, so at most
 * one button is left non-zero. With None, neither method touches any button, but buttonState is
 * still overwritten.
 */
using UnityEngine;

public partial class GameMenuButtonsComponent : MonoBehaviour {
    /// <summary>
    /// Asobikata drives buttonGuide, whose family is the ButtonGuide parts. The other values drive
    /// the button field of the same name.
    /// </summary>
    public enum MenuButtonState {
        None,
        Map,
        Shiiku,
        Omise,
        Zukan,
        Asobikata,
    }

    /// <summary>
    /// The other buttons keep whatever state they already had, so repeated calls for different
    /// buttons can leave several of them non-zero at once.
    /// </summary>
    public void ModifyButtonState(MenuButtonState button, int s) {
        buttonState = button;

        switch (buttonState) {
            case MenuButtonState.Asobikata:
                buttonGuide.SetButtonState(s);
                break;
            case MenuButtonState.Map:
                buttonMap.SetButtonState(s);
                break;
            case MenuButtonState.Omise:
                buttonOmise.SetButtonState(s);
                break;
            case MenuButtonState.Shiiku:
                buttonShiiku.SetButtonState(s);
                break;
            case MenuButtonState.Zukan:
                buttonZukan.SetButtonState(s);
                break;
        }
    }

    /// <summary>
    /// This is an exclusive selection. For example, (Omise, 1) leaves buttonOmise in state 1 and
    /// puts Map, Shiiku, Guide and Zukan in state 0.
    /// </summary>
    public void SetButtonState(MenuButtonState button, int s) {
        buttonState = button;

        switch (buttonState) {
            case MenuButtonState.Asobikata:
                buttonMap.SetButtonState(0);
                buttonOmise.SetButtonState(0);
                buttonShiiku.SetButtonState(0);
                buttonGuide.SetButtonState(s);
                buttonZukan.SetButtonState(0);
                break;
            case MenuButtonState.Map:
                buttonMap.SetButtonState(s);
                buttonOmise.SetButtonState(0);
                buttonShiiku.SetButtonState(0);
                buttonGuide.SetButtonState(0);
                buttonZukan.SetButtonState(0);
                break;
            case MenuButtonState.Omise:
                buttonMap.SetButtonState(0);
                buttonOmise.SetButtonState(s);
                buttonShiiku.SetButtonState(0);
                buttonGuide.SetButtonState(0);
                buttonZukan.SetButtonState(0);
                break;
            case MenuButtonState.Shiiku:
                buttonMap.SetButtonState(0);
                buttonOmise.SetButtonState(0);
                buttonShiiku.SetButtonState(s);
                buttonGuide.SetButtonState(0);
                buttonZukan.SetButtonState(0);
                break;
            case MenuButtonState.Zukan:
                buttonMap.SetButtonState(0);
                buttonOmise.SetButtonState(0);
                buttonShiiku.SetButtonState(0);
                buttonGuide.SetButtonState(0);
                buttonZukan.SetButtonState(s);
                break;
        }
    }
}

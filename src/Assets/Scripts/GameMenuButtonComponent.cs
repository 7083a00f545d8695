using UnityEngine;

public class GameMenuButtonComponent : AppUIPlane {

    public void SetButtonState(int s) {
        switch (Parts) {
            case AppUIName.ButtonGuideH:
            case AppUIName.ButtonGuideT:
            case AppUIName.ButtonGuideB:
                Parts = (s == (int)GameMenuButtonsComponent.MenuButtonState.None)
                    ? AppUIName.ButtonGuideH
                    : (s == 1)
                        ? AppUIName.ButtonGuideT
                        : AppUIName.ButtonGuideB;
                break;
            case AppUIName.ButtonMapH:
            case AppUIName.ButtonMapT:
            case AppUIName.ButtonMapB:
                Parts = (s == (int)GameMenuButtonsComponent.MenuButtonState.None)
                    ? AppUIName.ButtonMapH
                    : (s == (int)GameMenuButtonsComponent.MenuButtonState.Map)
                        ? AppUIName.ButtonMapT
                        : AppUIName.ButtonMapB;
                break;
            case AppUIName.ButtonOmiseH:
            case AppUIName.ButtonOmiseT:
            case AppUIName.ButtonOmiseB:
                Parts = (s == (int)GameMenuButtonsComponent.MenuButtonState.None)
                    ? AppUIName.ButtonOmiseH
                    : (s == 1)
                        ? AppUIName.ButtonOmiseT
                        : AppUIName.ButtonOmiseB;
                break;
            case AppUIName.ButtonShiikuH:
            case AppUIName.ButtonShiikuT:
            case AppUIName.ButtonShiikuB:
                Parts = (s == (int)GameMenuButtonsComponent.MenuButtonState.None)
                    ? AppUIName.ButtonShiikuH
                    : (s == 1)
                        ? AppUIName.ButtonShiikuT
                        : AppUIName.ButtonShiikuB;
                break;
            case AppUIName.ButtonZukanH:
            case AppUIName.ButtonZukanT:
            case AppUIName.ButtonZukanB:
                Parts = (s == (int)GameMenuButtonsComponent.MenuButtonState.None)
                    ? AppUIName.ButtonZukanH
                    : (s == 1)
                        ? AppUIName.ButtonZukanT
                        : AppUIName.ButtonZukanB;
                break;
        }
    }
}

/*
 * Switches a menu button plane between three sprite variants of its own button family, chosen by
 * an integer state. The current Parts value picks the family (Guide, Map, Omise, Shiiku or Zukan).
 * Within that family, s = 0 selects the H variant, s = 1 the T variant, and any other value the B
 * variant. If Parts belongs to none of these families, the call leaves it unchanged.
 */
using UnityEngine;

public class GameMenuButtonComponent : AppUIPlane {

    /// <summary>
    /// Only the suffix changes and the family is kept. For example, a plane showing ButtonMapT
    /// called with s = 2 becomes ButtonMapB, and with s = -1 it also becomes ButtonMapB, because
    /// only 0 and 1 are tested.
    /// </summary>
    public void SetButtonState(int s) {
        switch (Parts) {
            case AppUIName.ButtonGuideH:
            case AppUIName.ButtonGuideT:
            case AppUIName.ButtonGuideB:
                Parts = (s == 0)
                    ? AppUIName.ButtonGuideH
                    : (s == 1)
                        ? AppUIName.ButtonGuideT
                        : AppUIName.ButtonGuideB;
                break;
            case AppUIName.ButtonMapH:
            case AppUIName.ButtonMapT:
            case AppUIName.ButtonMapB:
                Parts = (s == 0)
                    ? AppUIName.ButtonMapH
                    : (s == 1)
                        ? AppUIName.ButtonMapT
                        : AppUIName.ButtonMapB;
                break;
            case AppUIName.ButtonOmiseH:
            case AppUIName.ButtonOmiseT:
            case AppUIName.ButtonOmiseB:
                Parts = (s == 0)
                    ? AppUIName.ButtonOmiseH
                    : (s == 1)
                        ? AppUIName.ButtonOmiseT
                        : AppUIName.ButtonOmiseB;
                break;
            case AppUIName.ButtonShiikuH:
            case AppUIName.ButtonShiikuT:
            case AppUIName.ButtonShiikuB:
                Parts = (s == 0)
                    ? AppUIName.ButtonShiikuH
                    : (s == 1)
                        ? AppUIName.ButtonShiikuT
                        : AppUIName.ButtonShiikuB;
                break;
            case AppUIName.ButtonZukanH:
            case AppUIName.ButtonZukanT:
            case AppUIName.ButtonZukanB:
                Parts = (s == 0)
                    ? AppUIName.ButtonZukanH
                    : (s == 1)
                        ? AppUIName.ButtonZukanT
                        : AppUIName.ButtonZukanB;
                break;
        }
    }
}

/*
 * Leaves the pause screen by switching to the normal or the tutorial game screen, depending on
 * whether the game logic reports the FTUE as active, then hides its own GameObject.
 */
using UnityEngine;

public class PauseScreenAnimation : MonoBehaviour
{

    UI_ScreenManager screenManager;
    public UI_ActivateScreens screenToSwitch;
    public UI_ActivateScreens screenToSwitchFTUE;

    TheLogic logicRef;

    void Start()
    {
        // FindObjectOfType returns null when no such object is found, and GoToGame uses both
        // references directly, so it depends on Start having found them.
        screenManager = FindObjectOfType<UI_ScreenManager>();
        logicRef = FindObjectOfType<TheLogic>();
    }

    public void GoToGame()
    {
        if (logicRef.bFtueActive)
        {
            screenManager.SwitchScreens(screenToSwitchFTUE);

        }
        else
        {
            screenManager.SwitchScreens(screenToSwitch);
        }
        this.gameObject.SetActive(false);
    }
}

/*
 * Shows the help panel and points its back button at whichever panel opened it. Each entry method
 * records the return panel's name, brings in the help panel through the panel manager, then sets
 * the button's target to that name. A static lookup finds one instance in the scene and caches it
 * until the application quits.
 */
using System;
using UnityEngine;

[Serializable]
public class HelpMenu : MonoBehaviour
{
    [NonSerialized]
    static HelpMenu instance;

    public UIPanelManager uiPanelManager;
    /// <summary>
    /// Every entry method overwrites this, so the default only matters if the panel is shown some
    /// other way.
    /// </summary>
    public string menuTarget="Main Menu";

    string helpMenu = "Help Menu";
    public UIBtnChangePanel helpMenuButton;

    public virtual void ComesFromMainMenu()
    {
        menuTarget = "Main Menu";
        uiPanelManager.BringIn(helpMenu);
        // The name must match a panel known to the panel manager for the back button to reach it.
        helpMenuButton.panel=menuTarget;
    }


    public virtual void ComesFromGamePauseMenu()
    {
        menuTarget="Game Pause";
        uiPanelManager.BringIn(helpMenu);
        helpMenuButton.panel=menuTarget;
    }

    public virtual void ComesFromPauseMenuFreedrive()
    {
        menuTarget="Game Pause Freedrive";
        uiPanelManager.BringIn(helpMenu);
        helpMenuButton.panel=menuTarget;
    }    
    //Static *******************************************************************************
    
    public static HelpMenu GetInstance()
    {
        if(null==instance)
        {
            instance=(HelpMenu)FindObjectOfType(typeof(HelpMenu));
            if(null==instance)
                Debug.Log("Could not locate a HelpMenu object. You have to have exactly one instance in the scene.");
        }
        return instance;
    }
    
    public virtual void OnApplicationQuit()
    {
        // Dropping the cached reference makes a later lookup search the scene again.
        instance=null;
    }   
}

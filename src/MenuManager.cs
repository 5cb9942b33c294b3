/*
 * Keeps one menu open at a time: ShowMenu closes the current menu before opening the given one,
 * and Start opens the menu assigned in the inspector.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public Menu CurrentMenu;

    public void Start()
    {
        ShowMenu(CurrentMenu);
    }

    public void ShowMenu(Menu menu)
    {
        if (CurrentMenu != null)
        {
            CurrentMenu.IsOpen = false;
        }

        CurrentMenu = menu;
        CurrentMenu.IsOpen = true;
    }
}

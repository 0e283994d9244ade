/*
 * Button handlers for the exit confirmation and the closing screen. OpenExitPanel shows the
 * confirmation and takes control from the player, OnNo reverses that, OnYes quits, and OnRestart
 * clears the closing panels and respawns the player.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class ExitUIController : MonoBehaviour
{
    [SerializeField] private GameObject areUSurePanel;
    [SerializeField] private GameObject exitDoorUI;
    [SerializeField] private PlayerController player;
    [SerializeField] private GameObject prankUITetx;
    [SerializeField] private GameObject backPanel;

    public void OpenExitPanel()
    {
        areUSurePanel.SetActive(true);
        player.enabled = false;
    }

    public void OnNo()
    {
        areUSurePanel.SetActive(false);
        player.enabled = true;
    }

    public void OnYes()
    {
        Application.Quit();
    }

    public void OnRestart()
    {
        areUSurePanel.SetActive(false);
        prankUITetx.SetActive(false);
        backPanel.SetActive(false);
        exitDoorUI.SetActive(true);
        // Respawn sets enabled back to true as its last step, so control returns once position,
        // items and floors are reset.
        player.enabled = false;
        player.Respawn();
    }
}

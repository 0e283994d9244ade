/*
 * Drives the hand icon that signals something to interact with nearby. Triggers call RegisterEnter
 * and RegisterExit to keep a count of overlapping interactables, and UpdateUI brightens and
 * enlarges the icon while that count is above zero. It also shows or hides a "nothing here" text
 * on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractionController : MonoBehaviour
{
    [SerializeField] private Image handIcon;
    [SerializeField] private GameObject nothingHereText;
    [SerializeField] private float inactiveAlpha = 0.3f;   
    [SerializeField] private float activeAlpha = 1f;     
    
    private bool _canInteract = false;
    private int _interactablesInside = 0;
    
    void Start()
    {
        SetHandAlpha(inactiveAlpha);
    }
    
    private void SetHandAlpha(float alpha)
    {
        var color = handIcon.color;
        color.a = alpha;
        handIcon.color = color;
    }
    
    public void SetInteractable(bool state)
    {
        _canInteract = state;
        SetHandAlpha(state ? activeAlpha : inactiveAlpha);
    }
    
    public void ShowNothingHereText()
    {
        nothingHereText.SetActive(true);
    }
    
    public void HideNothingHereText()
    {
        nothingHereText.SetActive(false);
    }
    
    public void RegisterEnter()
    {
        _interactablesInside++;
        UpdateUI();
    }

    public void RegisterExit()
    {
        // Clamped at zero so an exit without a matching enter cannot push the count negative and
        // keep the icon dim after the next entry.
        _interactablesInside = Mathf.Max(0, _interactablesInside - 1);
        UpdateUI();
    }
    
    private void UpdateUI()
    {
        bool hasInteractables = _interactablesInside > 0;
        
        SetHandAlpha(hasInteractables ? activeAlpha : inactiveAlpha);
        
        // The size depends only on whether the count is zero: 2 with nothing nearby, 2.5 with one
        // or more.
        float scale = hasInteractables ? 2.5f : 2f;
        handIcon.transform.localScale = new Vector3(scale, scale, 1f);
    }
}

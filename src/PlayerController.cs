/*
 * Moves the player left and right, switches to run speed once a direction key is held long enough,
 * and handles E for picking up items and hiding. Trigger scripts supply the current pickup and
 * hide zone. Hide makes the sprite transparent, removes the body from physics and remembers
 * whether the hand flashlight was showing, and Unhide undoes this. Dead stops input, drops blood
 * and respawns after five seconds. Respawn resets position, floor, Inventory, battery icons and
 * items, then re-enables the component.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UIElements;
using Object = System.Object;

public class PlayerController : MonoBehaviour
{
    [SerializeField] public float speed { get; private set; } = 5f;
    [SerializeField] public float runSpeed  { get; private set; } = 8f;
    [SerializeField] private float holdTimeToRun = 1f;
    [SerializeField] private int respawnFloor = 1;
    
    [SerializeField] private Animator animator;
    [SerializeField] private GameObject handFlashlight;
    [SerializeField] private TeleportController teleportController;
    [SerializeField] private Transform respawnPoint;
    [SerializeField] private UIController uiController;
    [SerializeField] private FlashlightTextController flashlightTextController;

    private SoundMaker _audio;
    
    private Rigidbody2D _playerRb;
    private bool _isRunning = false;
    public int currentFloor = 1;

    private float holdTimer = 0f;
    private bool _canMove = true;
    private PickupItemController _currentItem;
    private HideZoneController _currentHideZone;
    private bool _isHidden;
    private SpriteRenderer _sprite;
    private bool _hasFlashlight;
    
    public bool IsHidden => _isHidden;

    private void Start()
    {
        _playerRb = GetComponent<Rigidbody2D>();
        _sprite = GetComponent<SpriteRenderer>();
        _audio = GetComponent<SoundMaker>();
    }

    private void Update()
    {
        // While hidden, movement is off and E only unhides. Returning keeps the rest of the input
        // handling from running.
        if (!_canMove)
        {
            if (Input.GetKeyDown(KeyCode.E) && _isHidden)
            {
                Unhide();
            }
            
            return;
        }

        float x = 0f;
        bool isHolding = false;

        if(Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
        {
            x = -1f;
            isHolding = true;
        } 
        
        // Right is checked after left, so holding both gives x = 1.
        if(Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
        {
            x = 1f;
            isHolding = true;
        }
        
        if (isHolding)
        {
            holdTimer += Time.deltaTime;
        }
        else
        {
            holdTimer = 0f;
        }
        
        // With holdTimeToRun 1, a direction held for one second switches from 5 to 8 units per
        // second. Releasing resets the timer, so running starts over.
        _isRunning = holdTimer >= holdTimeToRun;
        
        var currentSpeed = _isRunning ? runSpeed : speed;
        
        // Only X is driven, and Y keeps whatever velocity physics gave it.
        _playerRb.velocity = new Vector2(x * currentSpeed, _playerRb.velocity.y);

        if (x != 0f)
        {
            Vector3 scale = transform.localScale;
            // Moving right sets X scale to -1 and moving left sets it to 1.
            scale.x = x > 0f ? -1 : 1;
            transform.localScale = scale;
            
            animator.SetBool("isWalking", true);
        }
        else
        {
            animator.SetBool("isWalking", false);
        }
        
        if (_currentItem != null && Input.GetKeyDown(KeyCode.E))
        {
            PickUp();
        }
        
        // This check runs after PickUp in the same frame, so with an item and a hide zone both in
        // reach, one E press picks up and hides.
        if (Input.GetKeyDown(KeyCode.E))
        {
            if (!_isHidden && _currentHideZone != null)
            {
                Hide();
            }
            else if(_isHidden)
            {
                Unhide();
            }
        }
    }

    private void Hide()
    {
        _isHidden = true;
        _canMove = false;

        var color = _sprite.color;
        color.a = 0f;
        _sprite.color = color;
        
        _playerRb.velocity = Vector2.zero;
        _playerRb.simulated = false;
        
        // Records whether the hand light holder was active, so Unhide restores it only in that
        // case.
        _hasFlashlight = handFlashlight.activeInHierarchy;
        if (_hasFlashlight)
        {
            handFlashlight.SetActive(false);
        }
    }

    private void Unhide()
    {
        _isHidden = false; 
        _canMove = true;

        var color = _sprite.color;
        color.a = 1f;
        _sprite.color = color;
        
        _playerRb.simulated = true;
        
        if (_hasFlashlight)
        {
            handFlashlight.SetActive(true);
        }
    }

    public void SetCurrentItem(PickupItemController item)
    {
        _currentItem = item;
    }

    private void PickUp()
    {
        if (_currentItem.itemId == "Flashlight")
        {
            handFlashlight.gameObject.SetActive(true);
            flashlightTextController.ShowFlashlightText();
        }
        else if (_currentItem.itemId == "Battery")
        {
            uiController.AddBattery();
            _audio.MakeSound(0);
        }
        
        // Every ID is stored, so batteries also raise Inventory.batteriesCount, the value
        // ExitDoorController checks.
        Inventory.Add(_currentItem.itemId);
        Destroy(_currentItem.gameObject);
        // Clearing the reference stops a later E press from targeting the destroyed item.
        _currentItem = null;
    }
    
    public void Dead()
    {
        // Disabling the component stops Update reading input, but the coroutine started below
        // keeps running because coroutines continue on a disabled MonoBehaviour.
        enabled = false;
        _playerRb.velocity = Vector2.zero;
        animator.SetBool("isWalking", false);
        animator.SetBool("isDead", true);
        ItemRespawnManager.Instance.SpawnBlood(transform.position);
        StartCoroutine(RespawnDelay());
    }

    private IEnumerator RespawnDelay()
    {
        yield return new WaitForSeconds(5f);
        Respawn();
    }

    public void Respawn()
    {
        animator.SetBool("isDead", false);
        transform.position = respawnPoint.position;
        _playerRb.velocity = Vector2.zero;
        _playerRb.simulated = true;
        currentFloor = respawnFloor;
        // Curtains are set for respawnFloor, so the floor shown matches the one the player is
        // placed on.
        FindObjectOfType<FloorController>().UpdateFloors(respawnFloor);

        // Removing "Flashlight" from Inventory means F no longer toggles the light until a new one
        // is picked up.
        Inventory.Clear();
        handFlashlight.gameObject.SetActive(false);
        // Dims every battery icon and resets the icon count.
        uiController.RemoveBattery();
        
        ItemRespawnManager.Instance.RespawnAllItems();
        
        // Re-enabling comes last so input resumes only after the world is reset. This also
        // restores control disabled by ExitUIController.OnRestart.
        enabled = true;
    }

    public void SetHideZone(HideZoneController zone)
    {
        _currentHideZone = zone;
    }
}

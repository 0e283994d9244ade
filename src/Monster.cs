/*
 * Drives a monster through Wander, Follow and Spawning states by turning on at most one of the
 * Wandering and Following movers each frame, and hands relocation to Spawning, which calls
 * OnSpawnFinished to return to Wander. Update advances the stun and wander timers first, then
 * applies the state, then checks the player. Touching an unhidden player kills them, while hiding
 * or a vertical gap over 3 units drops the monster back to Wander. Trigger contacts start a chase
 * or, for a flashlight, stun the monster and relocate it, and ReactOnGlass relocates it above a
 * glass position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(SoundMaker))]
[RequireComponent(typeof(Collider2D))]
[RequireComponent(typeof(Following))]
[RequireComponent(typeof(Wandering))]
public class Monster : MonoBehaviour
{
    private PlayerController _player;
    public enum State
    {
        Wander,
        Follow,
        Spawning
    }
    /// <summary>
    /// Most changes go through SetState, which also sets the IsRunning animation flag; the kill
    /// branch in Update assigns this directly and skips that.
    /// </summary>
    public State _currState;
    private float _waitTimer;
    private float _stunTime;
    [SerializeField]
    private List<Vector3> _spawnPoints = new();
    [SerializeField] 
    private bool _allowMovement = true;
    /// <summary>
    /// _wanderTime counts down to a relocation and Wait zeroes it when reached; StartWander
    /// restores it from _origWanderTime, so one relocation is chosen per wander period.
    /// </summary>
    private float _wanderTime = 5f;
    private float _origWanderTime = 5f;
    private float _wanderingTimer;
    
    private float _playerCloseDist = 3f;
    private float _maxYDistToPlayer = 3f;
    private float _mapBottom = -4f;
    
    private SoundMaker _audio;
    
    public float CameraShakeDuration;
    public float CameraShakeMagnitude = 0.1f;
    private CameraShake _shaker;
    private Following _following;
    private Wandering _wandering;
    private Spawning _spawning;
    [SerializeField]
    private int _currSpawnPosIndex;
    /// <summary>
    /// Set by ReactOnGlass so the wander timer keeps the glass point instead of picking a random
    /// index.
    /// </summary>
    private bool _predefinedPosIndex;
    private float _speed;
    /// <summary>
    /// True during the 7 second kill cooldown, so one contact does not kill again every frame.
    /// </summary>
    private bool _kill;
    private Animator _anim;
    
    private void Start()
    {
        _anim = GetComponent<Animator>();
        _audio = GetComponent<SoundMaker>();
        _player = FindAnyObjectByType<PlayerController>();
        _shaker = Camera.main.GetComponent<CameraShake>();
        
        _following = GetComponent<Following>();
        _wandering = GetComponent<Wandering>();
        _spawning = GetComponent<Spawning>();

        // The monster runs 20% faster than the player, e.g. runSpeed 5 gives 6.
        _speed = _player.runSpeed * 1.2f;
        _following.Setup(_speed);
        _wandering.Setup(_speed);
        _anim.applyRootMotion = false;
        StartWander();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateTimers();
        UpdateStateLogic();
        
        // Kill check: player visible, closer than _playerCloseDist (3 units) and no cooldown
        // running; the monster then freezes for 4 seconds and is left in Wander.
        if (!_player.IsHidden && Vector3.Distance(_player.transform.position, transform.position) < _playerCloseDist && !_kill)
        {
            StartCoroutine(StartKillCooldown(7));
            _player.Dead();
            _anim.SetBool("PlayerDeath", true);
            StunnedFor(4);
            _currState = State.Wander;
        }
        
        // While the player hides, the box collider is off so no trigger contact can restart a
        // chase, and the state falls back to Wander.
        if (_player.IsHidden)
        {
            GetComponent<BoxCollider2D>().enabled = false;
            SetState(State.Wander);
        }
        else
        {
            GetComponent<BoxCollider2D>().enabled = true;
        }
        
        if (Mathf.Abs(_player.transform.position.y-transform.position.y) > _maxYDistToPlayer)
        {
            SetState(State.Wander); 
        }

        // Falling below _mapBottom recovers by jumping to a random spawn point.
        if (transform.position.y < _mapBottom)
        {
            TeleportTo(_spawnPoints[Random.Range(0, _spawnPoints.Count)]);
        }
    }

    private IEnumerator StartKillCooldown(float delay)
    {
        _kill = true;
        yield return new WaitForSeconds(delay);
        _kill = false;
    }
    
    private void SetState(State newState)
    {
        if (_currState == newState) return;
        _currState = newState;

        if (newState != State.Spawning)
        {
            _anim.SetBool("IsRunning", true);
        }
        else
        {
            _anim.SetBool("IsRunning", false);
        }
    }

    private void UpdateStateLogic()
    {
        switch(_currState)
        {
            case State.Wander:
                if (_allowMovement)
                {
                    // Both mover flags are rewritten every frame, so only the mover matching the
                    // state can run, and neither runs while a spawn sequence is busy.
                    _wandering.AllowMovement = !_spawning.IsSpawning;
                    _following.AllowMovement = false;
                }
                
                break;
            case State.Follow:
                if (_allowMovement)
                {
                    _following.AllowMovement = !_spawning.IsSpawning;
                    _wandering.AllowMovement = false;
                }
               
                break;
            case State.Spawning:
                // waiting for Spawning script to call OnSpawnFinished()
                _wandering.AllowMovement = false;
                _following.AllowMovement = false;
                _predefinedPosIndex = false;
                // Starts the sequence once movement is allowed again, that is after any stun has
                // run out; Spawning ignores repeat calls while busy.
                if (!_spawning.IsSpawning && _allowMovement)
                {
                    _spawning.StartSpawning(_spawnPoints[_currSpawnPosIndex]);
                }
                break;
            default:
                break;
        }
    }

    private void UpdateTimers()
    {
        // start moving after waiting for stun time
        if (_stunTime > 0f)
        {
            // Wait returns false once and zeroes _stunTime, so this block stops running until the
            // next stun.
            bool isWaiting = Wait(Time.deltaTime, ref _waitTimer, ref _stunTime);
            
            if (!isWaiting)
                _allowMovement = true;
            else
                _anim.SetBool("IsRunning", false);
        }  
        
        // decide where to spawn after some time
        if (_wanderTime > 0 && _currState != State.Follow)
        {
            bool isWaiting = Wait(Time.deltaTime, ref _wanderingTimer, ref _wanderTime);
            
            if (!isWaiting)
            {
                // points changing only when monster already wanderer
                if (!_predefinedPosIndex)
                {
                    int index = Random.Range(0, _spawnPoints.Count);
                    // Example with 4 points: current index 3 and random 3 gives 0. With a single
                    // point the index stays 0.
                    if (index == _currSpawnPosIndex) index = (index + 1) % _spawnPoints.Count; // avoid spawn in same place as before
                    _currSpawnPosIndex = index;
                }

                SetState(State.Spawning);
            }
        }
    }
    
    /// <summary>
    /// Adds delta to waitTimer and returns true while it is below timeToWait; on reaching it both
    /// are reset to 0 and false is returned, which also ends the caller's greater-than-zero guard.
    /// </summary>
    private bool Wait(float delta, ref float waitTimer, ref float timeToWait)
    {
        waitTimer += delta;
        if ( waitTimer >= timeToWait)
        {   
            waitTimer = 0f;
            timeToWait = 0f;
            return false;
        }
        return true;
    }

    public void TeleportTo(Vector3 position)
    {
        transform.position = position;
    }

    public void DisableMovements()
    {
        _following.AllowMovement = false;
        _wandering.AllowMovement = false;
    }
    
    public void OnSpawnFinished()
    {
        _predefinedPosIndex = false;
        StartWander();
    }

    private void StartFollow(GameObject target)
    {
        _following.Follow(target);
        SetState(State.Follow);
    }

    private void StartWander()
    {
        _wandering.SetPoints(transform.position);
        _wanderTime = _origWanderTime;
        _wanderingTimer = 0f;
        SetState(State.Wander);
    }

    /// <summary>
    /// Movement resumes when UpdateTimers sees _stunTime run out and sets _allowMovement back to
    /// true.
    /// </summary>
    private void StunnedFor(float time)
    {
        _stunTime = time;
        _allowMovement = false;
        DisableMovements();
    }

    public void WarningScream()
    {
        if (!_shaker || !_audio)
        {
            Debug.Log("Some properties are not assigned!");
            return;
        }

        _anim.SetBool("GetAngry", true);
        _shaker.Shake(CameraShakeDuration, CameraShakeMagnitude);
        // Index 4 of the SoundMaker clip list; an out of range index only logs.
        _audio.MakeSound(4);
        StunnedFor(2);
    }
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision == null)
            return;
        
        if (collision.CompareTag("Player") 
            && _currState != State.Follow)
        {
            WarningScream();
            StartFollow(collision.gameObject);
        }
        else if (collision.gameObject.GetComponentInParent<FlashlightController>() != null
            && _stunTime == 0f)
        {
            WarningScream();
            _anim.SetTrigger("GetHurt");
            StartCoroutine(StunThenSpawn(2, _spawnPoints[_currSpawnPosIndex]));
        }
    }

    public int FindIndex(List<Vector3> list, Vector3 obj)
    {
        // Matches by distance under 0.1 units rather than exact equality, returning the first hit
        // or -1.
        for (int i = 0; i < list.Count; i++)
        {
            if (Vector3.Distance(list[i], obj) < 0.1f)
            {
                return i;
            }
        }
        return -1;
    }
    
    public void ReactOnGlass(Vector3 glassPos)
    {
        Vector3 pointAboveGlass = new Vector3(glassPos.x, glassPos.y + 2, glassPos.z);
        _currSpawnPosIndex = FindIndex(_spawnPoints, pointAboveGlass);
        _predefinedPosIndex = true;
        if (_currSpawnPosIndex == -1)
        {
            // A new point is added 2 units above the glass; a later break at the same spot finds it.
            _spawnPoints.Add(pointAboveGlass);
            _currSpawnPosIndex = _spawnPoints.Count - 1;
        }
        StartCoroutine(StunThenSpawn(1, _spawnPoints[_currSpawnPosIndex]));
    }

    private IEnumerator StunThenSpawn(float stunDuration, Vector3 targetPos)
    {
        StunnedFor(stunDuration);
        SetState(State.Spawning);
        yield return new WaitForSeconds(stunDuration);
        // UpdateStateLogic may also start the same spawn once the stun ends;
        // Spawning.StartSpawning ignores whichever call comes second.
        _spawning.StartSpawning(targetPos);
    }
}

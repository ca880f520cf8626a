/*
 * Runs a per-frame state machine for a computer-controlled opponent, stepping between Idle,
 * Searching, Chasing, Attacking and Dead. Update dispatches on AIState, and every state change
 * goes through ChangeState so that its animation, sound and spawner side effects happen. Searching
 * calls FindTarget, which picks the nearest tagged object and stores it in Target; Chasing and
 * Attacking then read that shared Target through DistanceToTarget and DirectionToTarget. Damage
 * arrives from outside through ApplyDamage, which can move the bot to Dead, where components are
 * stripped after a short delay.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine.UI;

public class BotAI : MonoBehaviour {
  
  public enum AIStates {Idle, Searching, Chasing, Attacking, Dead };
  public AIStates AIState;
  public string BotName;

  private Transform Self;
  private Animator Anim;
  private NavMeshAgent Agent;
  private WeaponMeta Weapon;
  private AudioSource Audio;
  /// <summary>
  /// Set once the bot has died, so the spawner is told only once and a kill is credited only once.
  /// </summary>
  private bool isDead;

  public Text PlayerNameText;
  public float AttackRange;
  public float Health;
  public float AttackDelay;
  public Transform Target;
  public string[] TargetTag = { "Player" };

  [Header("Sounds")]
  public AudioClip HurtClip;
  public AudioClip DeadClip;

  Slider HealthSlider;

  [Header("State Timers")]
  public float IdleTime;
  [Header("Debug")]
  public float CurrentIdleTime = 0;
  public float CurrentChaseTime = 0f;
  public float CurrentAttackTime = 0f;
  /// <summary>
  /// Counts up in Dead until 1.5 seconds have passed, then the teardown begins.
  /// </summary>
  public float DeathDelay;
  /// <summary>
  /// Reused buffer of candidate targets, refilled on every FindTarget call.
  /// </summary>
  List<GameObject> temptargets = new List<GameObject>();

  void Start () {
    Init();
  }

  void Update () {
    switch (AIState) {
      case AIStates.Idle:
        Idle();
        break;

      case AIStates.Searching:
        Searching();
        break;

      case AIStates.Chasing:
        Chasing();
        break;

      case AIStates.Attacking:
        Attacking();
        break;

      case AIStates.Dead:
        Dead();
        break;
    }
  }

  /// <summary>
  /// Fetches components from this object and its children and fills the health slider to the
  /// starting Health; Update needs all of them, so it must run before the first state step.
  /// </summary>
  void Init()  {
    isDead = false;
    AIState = AIStates.Idle;
    PlayerNameText.text = BotName + "(Bot)";
    Self = transform;
    Anim = GetComponentInChildren<Animator>();
    Agent = GetComponent<NavMeshAgent>();
    Audio = GetComponent<AudioSource>();
    Weapon = GetComponentInChildren<WeaponMeta>();
    HealthSlider = GetComponentInChildren<Slider>();

    HealthSlider.maxValue = Health;
    HealthSlider.value = Health;
    CurrentIdleTime = IdleTime;
  }

  /// <summary>
  /// Holds the agent in place and counts up to IdleTime before trying to search again.
  /// </summary>
  void Idle() {
    Agent.isStopped = true;
    Agent.SetDestination(Self.position);
    Anim.SetFloat("MoveSpeed", 0f);
    CurrentIdleTime += Time.deltaTime;
    if (CurrentIdleTime >= IdleTime) {
      CurrentIdleTime = 0;
      ChangeState(AIStates.Searching);
    }
  }

  /// <summary>
  /// Resolves in a single frame, going to Chasing when a target exists and otherwise back to Idle,
  /// which waits again.
  /// </summary>
  void Searching() {
    if (FindTarget()) {
      ChangeState(AIStates.Chasing);
    }else 
      ChangeState(AIStates.Idle);
  }

  /// <summary>
  /// Follows Target and hands over to Attacking once within AttackRange.
  /// </summary>
  void Chasing() {
    if (Target) {
      Agent.SetDestination(Target.position);
      Anim.SetFloat("MoveSpeed", Agent.velocity.magnitude);
      if (DistanceToTarget() <= AttackRange) {
        Agent.isStopped = true;
        ChangeState(AIStates.Attacking);
      } else {
        // Every 3 seconds of chasing, the search is run again so a closer object can replace
        // Target.
        if (CurrentChaseTime >= 3f) {
          CurrentChaseTime = 0f;
          FindTarget();  
        } else 
          CurrentChaseTime += Time.deltaTime;

        Agent.isStopped = false;
      }
    } else
      ChangeState(AIStates.Idle);
  }

  /// <summary>
  /// Turns toward Target and fires when it is both in range and facing it; it drops back to Chasing
  /// when out of range and to Idle when Target is gone.
  /// </summary>
  void Attacking() {
    Anim.SetFloat("MoveSpeed", 0);
    if (Target) {
      // Called for its side effect of turning the bot a step toward Target, even on frames that do
      // not fire.
      DirectionToTarget();
      if (DistanceToTarget() <= AttackRange) {
        // A dot product above 0.9 means the target is within about 26 degrees of the bot's forward
        // direction. The delay timer grows only on frames that do not fire.
        if (DirectionToTarget() > 0.9f && CurrentAttackTime >= AttackDelay) {
          CurrentAttackTime = 0;
          Anim.SetTrigger("Attack");
          FireWeapon();
          // Damage goes to whichever health component the target has, another bot or a player,
          // with the weapon's damage.
          if(Target.GetComponent<BotAI>()) {
            Target.GetComponent<BotAI>().ApplyDamage(Weapon.WeaponDamage, false);
          }
          if (Target.GetComponent<PlayerHealth>()) {
            Target.GetComponent<PlayerHealth>().ReceiveDamageOffline(Weapon.WeaponDamage, gameObject);
          }
        } else 
          CurrentAttackTime += Time.deltaTime;
      }else 
        ChangeState(AIStates.Chasing);
    } else
      ChangeState(AIStates.Idle);
  }

  /// <summary>
  /// Waits 1.5 seconds, then each frame removes movement and collision, schedules the object's
  /// removal, and sinks it downward by one unit per second.
  /// </summary>
  void Dead() {
    if (DeathDelay >= 1.5f) {
      Destroy(HealthSlider);
      Destroy(Agent);
      Destroy(GetComponent<Rigidbody>());
      Destroy(GetComponent<CapsuleCollider>());
      Destroy(gameObject, 1.5f);
      Self.Translate(-Vector3.up * Time.deltaTime);
    } else {
      DeathDelay += Time.deltaTime;
    }
  }

  void FireWeapon() {
    Weapon.MuzzleFlash.Play();
    Audio.PlayOneShot(Weapon.WeaponFire);
  }

  /// <summary>
  /// Lowers Health and updates the slider; damage is ignored once the bot is Dead. isPlayer decides
  /// whether a kill is credited.
  /// </summary>
  public void ApplyDamage(float damage, bool isPlayer) {
    if (!AIState.Equals(AIStates.Dead)) {
      Health -= damage;
      HealthSlider.value = Health;
      // The hurt sound plays only when no other clip is playing, so rapid hits do not stack
      // sounds.
      if(!Audio.isPlaying) 
        Audio.PlayOneShot(HurtClip);
      
      if (Health <= 0) {
        // Health is clamped at zero so the slider never shows a negative value.
        Health = 0;
        if (!isDead && isPlayer) {
          // The kill is credited to the owner id of the first PlayerManager found in the scene,
          // using this bot's displayed name.
          PUN_NetworkManager.Instance.IncreaseKillsOffline(FindObjectOfType<PlayerManager>().PhotonView.ownerId.ToString(), PlayerNameText.text);
        }
        HealthSlider.value = Health;
        // Stopping the agent is skipped when it is off the NavMesh.
        if (Agent.isOnNavMesh)
          Agent.isStopped = true;
        ChangeState(AIStates.Dead);
      } else {
        Anim.SetTrigger("Hit");
      }

    }
  }

  /// <summary>
  /// Only Idle and Dead have entry effects; the other states just store the new value.
  /// </summary>
  void ChangeState(AIStates state) {
    AIState = state;
    switch (AIState) {
      case AIStates.Idle:
        Anim.SetFloat("MoveSpeed", 0f);
        break;

      case AIStates.Dead:
        Anim.SetTrigger("Dead");
        Audio.PlayOneShot(DeadClip);
        if (!isDead) {
          AISpawner.Instance.DecreaseBot();
          isDead = true;
        }
        break;
    }
  }

  /// <summary>
  /// Gathers every object carrying any tag in TargetTag and keeps the nearest one that is not this
  /// bot. Only objects closer than AttackRange times 10000 qualify; for example, with AttackRange 2
  /// anything beyond 20000 units is skipped. Target is not cleared beforehand, so an earlier value
  /// stays when nothing qualifies.
  /// </summary>
  bool FindTarget() {
    if (temptargets.Count > 0) {
      temptargets.Clear();
      temptargets.TrimExcess();
    }
    for (int i = 0; i < TargetTag.Length; i++) {
      GameObject[] targets = GameObject.FindGameObjectsWithTag(TargetTag[i]);
      for (int x = 0; x < targets.Length; x++) {
        temptargets.Add(targets[x]);
      }
    }
    if (temptargets.Count > 0) {
      float distance = AttackRange * 10000;
      for (int i = 0; i < temptargets.Count; i++) {
        if (temptargets[i] != null) {
          // Skips itself, since a bot may carry one of the searched tags.
          if (temptargets[i].GetInstanceID() != transform.gameObject.GetInstanceID()) {
            float tempdis = Vector3.Distance(temptargets[i].transform.position, transform.position);
            if (distance > tempdis) {
              distance = tempdis;
              Target = temptargets[i].transform;
            }
          }
        }
      }
    }

    if (Target == null) {
      return false;
    }
    return true;
  }

  float DistanceToTarget() {
    return Vector3.Distance(Target.position, Self.position);
  }

  /// <summary>
  /// Turns the bot part of the way toward Target, at a rate of deltaTime times 3, and returns the
  /// dot product of the facing direction and the direction to Target. The result is 1 when facing
  /// it straight on and -1 when facing directly away.
  /// </summary>
  float DirectionToTarget() {
    Quaternion rotation = Quaternion.LookRotation(Target.position - Self.position);
    Self.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * 3);
    Vector3 direction = (Target.position - transform.position).normalized;
    return Vector3.Dot(direction, transform.forward);
  }
}

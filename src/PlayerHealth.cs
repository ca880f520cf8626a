/*
 * Tracks player health and shows it on the local slider for the owning client or on the world
 * slider for everyone else. Damage arrives as a networked RPC or through a direct offline call;
 * both credit a kill or show a hit indicator and schedule deactivation two seconds after death.
 * Health is also streamed from the owner through OnPhotonSerializeView, and receivers refresh the
 * UI only when the value changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : PlayerBase, IPunObservable {
  public float MaxHealth = 100f;
  public float CurrentHealth = 0f;

  [Header("World UI")]
  public Slider WorldHealthSlider;
  public Image WorldHealthFill;

  [Header("Local UI")]
  public Slider LocalHealthSlider;
  public Image LocalHealthFill;

  public Color MaxHealthColor;
  public Color ZeroHealthColor;

  void Start() {
    CurrentHealth = MaxHealth;
    if (this.PhotonView.isMine) {
      LocalHealthSlider.maxValue = MaxHealth;
      LocalHealthSlider.value = MaxHealth;
    } else {
      WorldHealthSlider.maxValue = MaxHealth;
      WorldHealthSlider.value = MaxHealth;
    }
    UpdateHealthUI();
  }

  void UpdateHealthUI() {
    if (this.PhotonView.isMine) {
      LocalHealthSlider.value = CurrentHealth;
      // The fill colour blends by the health fraction; at 50 of 100 it sits halfway between the
      // zero and full colours.
      LocalHealthFill.color = Color.Lerp(ZeroHealthColor, MaxHealthColor, CurrentHealth / MaxHealth);
    } else {
      WorldHealthSlider.value = CurrentHealth;
      WorldHealthFill.color = Color.Lerp(ZeroHealthColor, MaxHealthColor, CurrentHealth / MaxHealth);
    }
  }

  /// <summary>
  /// Damage is ignored once the player is dead or at zero health, so the kill is credited only
  /// once. Health is not clamped, so it can go below zero.
  /// </summary>
  [PunRPC]
  public void ReceiveDamage(float damageAmount, string attackerID) {
    if (!PlayerInputs.isDead && CurrentHealth > 0) {
      CurrentHealth -= damageAmount;
      if (this.PhotonView.isMine) {
        bl_IndicatorUtils.SetIndicator(PUN_NetworkManager.Instance.GetAttackerObject(attackerID));
      }

      if (CurrentHealth <= 0) {
        PlayerAnimator.m_Animator.SetTrigger("Death");
        PlayerInputs.isDead = true;

        PUN_NetworkManager.Instance.IncreaseKills(attackerID, this.PhotonView.owner.NickName);

        Invoke("DeactivatePlayer", 2f);
      }
      UpdateHealthUI();
      PlayerAnimator.m_Animator.SetTrigger("Damage");
    }
  }

  public void ReceiveDamageOffline(float damageAmount, GameObject attacker) {
    if (!PlayerInputs.isDead && CurrentHealth > 0) {
      CurrentHealth -= damageAmount;

      bl_IndicatorUtils.SetIndicator(attacker);
      
      if (CurrentHealth <= 0) {
        PlayerAnimator.m_Animator.SetTrigger("Death");
        PlayerInputs.isDead = true;

        Invoke("DeactivatePlayer", 2f);
      }
      UpdateHealthUI();
      PlayerAnimator.m_Animator.SetTrigger("Damage");
    }
  }

  /// <summary>
  /// For the owner, this reports the loss, leaves the room and destroys the player; other clients
  /// only drop the player from their list and the minimap.
  /// </summary>
  void DeactivatePlayer() {
    if (this.PhotonView.isMine) { 
      gameObject.SetActive(false);
      PUN_NetworkManager.Instance.GameLoose();
      PhotonNetwork.LeaveRoom(true);
      Destroy(gameObject);
    } else {
      PUN_NetworkManager.Instance.RemovePlayerFromList(PhotonView.ownerId.ToString());
      gameObject.GetComponent<bl_MiniMapItem>().DestroyItem(true);
    }
  }

  /// <summary>
  /// Healing is clamped to the range 0 to MaxHealth.
  /// </summary>
  public void IncreaseHealth(int healthAmount) {
    CurrentHealth += healthAmount;
    CurrentHealth = Mathf.Clamp(CurrentHealth, 0, MaxHealth);
    UpdateHealthUI();
  }

  /// <summary>
  /// The owner writes a single float and others read a single float; both sides must keep this
  /// order.
  /// </summary>
  public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
    if (stream.isWriting) {
      stream.SendNext(CurrentHealth);
    } else {
      float currentState = CurrentHealth;
      CurrentHealth = (float)stream.ReceiveNext();
      if (CurrentHealth != currentState)
        UpdateHealthUI();
    }
  }
}

/*
 * Base class for the player components, giving lazily cached access to the sibling components on
 * the same GameObject. Every getter except PlayerCamera uses GetComponent on this object;
 * PlayerCamera searches the whole scene with FindObjectOfType. A lookup that finds nothing leaves
 * the cache null, so it is repeated on every access until the component exists.
 */
using UnityEngine;

public class PlayerBase : MonoBehaviour {

  PhotonView m_PlayerView;
  public PhotonView PhotonView {
    get {
      if (m_PlayerView == null) {
        m_PlayerView = GetComponent<PhotonView>();
      }
      return m_PlayerView;
    }
  }

  PlayerManager m_PlayerManager;
  public PlayerManager PlayerManager {
    get {
      if (m_PlayerManager == null) {
        m_PlayerManager = GetComponent<PlayerManager>();
      }
      return m_PlayerManager;
    }
  }

  PlayerCamera m_PlayerCamera;
  public PlayerCamera PlayerCamera {
    get {
      if (m_PlayerCamera == null) {
        // Searched scene-wide because the camera is not a component of the player object.
        m_PlayerCamera = FindObjectOfType<PlayerCamera>();
      }
      return m_PlayerCamera;
    }
  }

  PlayerMovement m_PlayerMovement;
  public PlayerMovement PlayerMovement {
    get {
      if (m_PlayerMovement == null) {
        m_PlayerMovement = GetComponent<PlayerMovement>();
      }
      return m_PlayerMovement;
    }
  }

  PlayerAnimator m_PlayerAnimator;
  public PlayerAnimator PlayerAnimator {
    get {
      if (m_PlayerAnimator == null) {
        m_PlayerAnimator = GetComponent<PlayerAnimator>();
      }
      return m_PlayerAnimator;
    }
  }

  PlayerHealth m_PlayerHealth;
  public PlayerHealth PlayerHealth {
    get {
      if (m_PlayerHealth == null) {
        m_PlayerHealth = GetComponent<PlayerHealth>();
      }
      return m_PlayerHealth;
    }
  }

  PlayerIK m_PlayerIK;
  public PlayerIK PlayerIK {
    get {
      if (m_PlayerIK == null) {
        m_PlayerIK = GetComponent<PlayerIK>();
      }
      return m_PlayerIK;
    }
  }

  PlayerInventory m_PlayerInventory;
  public PlayerInventory PlayerInventory {
    get {
      if (m_PlayerInventory == null) {
        m_PlayerInventory = GetComponent<PlayerInventory>();
      }
      return m_PlayerInventory;
    }
  }

  PlayerWeapon m_PlayerWeapon;
  public PlayerWeapon PlayerWeapon {
    get {
      if (m_PlayerWeapon == null) {
        m_PlayerWeapon = GetComponent<PlayerWeapon>();
      }
      return m_PlayerWeapon;
    }
  }

  PlayerInputs m_PlayerInputs;
  public PlayerInputs PlayerInputs {
    get {
      if (m_PlayerInputs == null) {
        m_PlayerInputs = GetComponent<PlayerInputs>();
      }
      return m_PlayerInputs;
    }
  }
}

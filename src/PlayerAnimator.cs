/*
 * Sends movement input and grounded state to the Animator each time it is called, using a damping
 * time of 0.1 seconds.
 */
using UnityEngine;

public class PlayerAnimator : PlayerBase {

  public Animator m_Animator;

  public void UpdateMovementAnimations() {
    if (m_Animator != null) {
      m_Animator.SetFloat("H", PlayerInputs.Horizontal, 0.1f, Time.deltaTime);
      // V is multiplied by the sprint multiplier so that sprinting drives a larger blend value
      // than walking.
      m_Animator.SetFloat("V", PlayerInputs.Vertical * PlayerMovement.m_SprintMultiplier, 0.1f, Time.deltaTime);
      m_Animator.SetBool("IsJumping", PlayerInputs.isJumping);
      m_Animator.SetBool("IsGrounded", PlayerMovement.m_Controller.isGrounded);
    }
  }
}

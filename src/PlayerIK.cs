/*
 * Drives the Animator's look-at IK. For the owner it aims at the target given to Initialize and
 * records that point, which is streamed to other clients. Remote copies blend between the last two
 * received points instead. Initialize must be called before the owner's first IK pass.
 */
using UnityEngine;

public class PlayerIK : PlayerBase, IPunObservable {
	
  [Range(0,1)]
  public float AimWeight;
  [Range(0,1)]
  public float BodyWeight;
  [Range(0,1)]
  public float HeadWeight;
  [Range(0,1)]
  public float EyesWeight;
  [Range(0,1)]
  public float ClampWeight;

  Animator m_Animator;
  Transform m_Target;
  Vector3 CurrentLookPos = Vector3.zero;
  Vector3 LastLookPos = Vector3.zero;

  void Start() {
    m_Animator = GetComponent<Animator>();
  }

  public void Initialize(Transform target) {
    m_Target = target;
  }

  void OnAnimatorIK() {
    if (PhotonView.isMine && m_Animator != null && !PlayerInputs.isDead) {
      CurrentLookPos = m_Target.position;
      AimLookIK(m_Target.position);
    } else if (!PhotonView.isMine && m_Animator != null && !PlayerInputs.isDead) {
      AimLookIKNetwork();
    }
  }

  void AimLookIK(Vector3 LookPos) {
    m_Animator.SetLookAtPosition(LookPos);
    m_Animator.SetLookAtWeight(AimWeight, BodyWeight, HeadWeight, EyesWeight, ClampWeight);
  }

  void AimLookIKNetwork() {
    // The blend fraction is worked out fresh each frame rather than built up, so at 60 fps the
    // look point stays about 13% of the way from the previous sample to the newest.
    m_Animator.SetLookAtPosition(Vector3.Lerp(LastLookPos, CurrentLookPos, 8 * Time.deltaTime));
    m_Animator.SetLookAtWeight(AimWeight, BodyWeight, HeadWeight, EyesWeight, ClampWeight);
  }

  public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
    if (stream.isWriting) {
      stream.SendNext(CurrentLookPos);
    } else {
      // Keeps the previous sample so the remote blend has two points to work between.
      LastLookPos = CurrentLookPos;
      CurrentLookPos = (Vector3)stream.ReceiveNext();
    }
  }
}

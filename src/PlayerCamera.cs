/*
 * Third-person orbit camera. Update collects mouse deltas into yaw and pitch angles, but only for
 * the locally owned player, and LateUpdate places the camera after the player has moved that
 * frame. SetPlayer must be called first, since both steps do nothing while PlayerObject is null.
 * Angles and offsets are eased toward their targets; with SmoothDamp 10 at 60 fps each frame
 * closes about 17% of the remaining gap.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerCamera : MonoBehaviour {

  [Header("Target")]
	public Transform PlayerObject;

	[Header("Offsets")]
	public Vector3 PivotOffset = new Vector3(0f, 1.0f, 0f);
	public Vector3 CamOffset = new Vector3(0.4f, 0.5f, -2f);

	[Header("Smoothing")]
	public float SmoothDamp = 10f;

  [Header("Speed Adjustment")]
  public float HorizontalSpeed;
  public float VerticalSpeed;
  //Rotation of the camera
  private float angleH;
  private float smoothAngleH;
  //Vertical angle of the Camera
  private float angleV;
  private float smoothAngleV;

  //Axis clamping
  [Header("Axis Limits")]
  public float maxVerticalAngle = 30f;
  public float minVerticalAngle = -60f;

  //Offsets
  private Vector3 smoothPivotOffset;
  private Vector3 smoothCamOffset;

  private Transform CamTransform;
  private PlayerManager _playerManager;

  private Camera m_Camera;

  public Camera _Camera {
    get { return m_Camera; }
  }

  void Awake() {
    CamTransform = transform;
    m_Camera = GetComponent<Camera>();
    CamTransform.rotation = Quaternion.identity;
    smoothPivotOffset = PivotOffset;
    smoothCamOffset = CamOffset;
  }

  /// <summary>
  /// Places the camera straight behind the player, with no rotation, so the first smoothed frame
  /// starts from a nearby spot.
  /// </summary>
  public void SetPlayer(Transform player, PlayerManager manager) {
    PlayerObject = player;
    _playerManager = manager;
    CamTransform.position = player.position + Quaternion.identity * PivotOffset + Quaternion.identity * CamOffset;
  }

  void Update() {
    GetInputs();
  }

  void LateUpdate() {
    AdjustCamera();
  }

  //Inputs 
  void GetInputs() {
    // Each mouse axis is clamped to between -1 and 1 before scaling, so a single frame can turn
    // the view by at most the speed value.
    if (PlayerObject != null && _playerManager.PhotonView.isMine) {
      angleH += Mathf.Clamp(CrossPlatformInputManager.GetAxis("Mouse X"), -1, 1) * HorizontalSpeed;
      angleV += Mathf.Clamp(CrossPlatformInputManager.GetAxis("Mouse Y"), -1, 1) * VerticalSpeed;
    }
  }

  void AdjustCamera() {
    if (PlayerObject != null) {
      // Pitch is limited here, just before use, so it always stays between -60 and 30 degrees.
      angleV = Mathf.Clamp(angleV, minVerticalAngle, maxVerticalAngle);

      smoothAngleH = Mathf.Lerp(smoothAngleH, angleH, SmoothDamp * Time.deltaTime);
      smoothAngleV = Mathf.Lerp(smoothAngleV, angleV, SmoothDamp * Time.deltaTime);

      Quaternion rotationH = Quaternion.Euler(0, smoothAngleH, 0);
      // The pitch is negated so that moving the mouse up, which raises angleV, tilts the camera
      // upward.
      Quaternion rotationV = Quaternion.Euler(-(smoothAngleV), smoothAngleH, 0);
      
      CamTransform.rotation = rotationV;

      smoothPivotOffset = Vector3.Lerp(smoothPivotOffset, PivotOffset, SmoothDamp * Time.deltaTime);
      smoothCamOffset = Vector3.Lerp(smoothCamOffset, CamOffset, SmoothDamp * Time.deltaTime);

      // The pivot offset turns with yaw only, keeping the orbit centre level, while the camera
      // offset turns with both yaw and pitch.
      CamTransform.position = PlayerObject.position + rotationH * smoothPivotOffset + rotationV * smoothCamOffset;
    }
  }
}

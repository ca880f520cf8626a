/*
 * Moves the locally owned player with its CharacterController, using the values PlayerInputs
 * gathers. Each frame, input becomes a local velocity with strafe and forward scaled separately
 * and sprint on the forward axis only. That velocity is turned into world space, given a vertical
 * part from gravity or a jump, and applied after the body turns to the camera's yaw.
 * PlayerAnimator is updated right after, and the controller and sprint multiplier are exposed to
 * other components.
 */
using UnityEngine;

public class PlayerMovement : PlayerBase {

    private Vector3 m_CurrentMovement;
    private CharacterController m_character;
    private Transform m_CharacterTransform;
    private Transform m_CameraTransform;

    #region </_Speed_/>
    [Header("Speed Values")]
    public float ForwardSpeed = 5.0f;
    public float StrafeSpeed = 3.0f;
    public float RotateSpeed = 5.0f;
    public float SprintMultiplier = 1.5f;
    private float CurrentSprintMultiplier = 1f;
    #endregion
    #region </_Jump_/>
    /// <summary>
    /// Holds the whole vertical velocity. It falls by Physics.gravity each airborne second, and a
    /// jump sets its y to JumpForce.
    /// </summary>
    private Vector3 gravity = Vector3.zero;
    [Header("Jump")]
    public float JumpForce = 4.5f;
    #endregion

    public CharacterController m_Controller { get { return m_character; } }
    public float m_SprintMultiplier { get { return CurrentSprintMultiplier; } }

    // Use this for initialization
    void Start ()
    {
        m_character = GetComponent<CharacterController>();
        m_CharacterTransform = transform;
        if (PhotonView.isMine)
        {
            // Only the owner keeps a camera reference, since Update never moves remote copies.
            m_CameraTransform = PlayerCamera.transform;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(PhotonView.isMine)
        {
            UpdateMovement();
            PlayerAnimator.UpdateMovementAnimations();
        }
	}

    void UpdateMovement()
    {
        if (!PlayerInputs.isDead)
        {
            #region </_Movement_/>

            //got from inputs
            if (PlayerInputs.isSprinting)
            {
                CurrentSprintMultiplier = SprintMultiplier;
            }
            else if (!PlayerInputs.isSprinting && CurrentSprintMultiplier != 1f)
            {
                CurrentSprintMultiplier = 1f;
            }

            // Example: Vertical 1 while sprinting gives 5 * 1.5 = 7.5 units per second forward,
            // and Horizontal 1 gives 3 sideways with no sprint bonus. Diagonal input is not
            // normalised.
            m_CurrentMovement = new Vector3(
                PlayerInputs.Horizontal * StrafeSpeed,
                0,
                PlayerInputs.Vertical * ForwardSpeed * CurrentSprintMultiplier);

            // Uses last frame's rotation, because the body turns to the camera's yaw only further
            // down.
            m_CurrentMovement = m_CharacterTransform.TransformDirection(m_CurrentMovement);

            #endregion

            #region </_Jumping_/>
            if (!m_character.isGrounded)
            {
                gravity += Physics.gravity * Time.deltaTime;
            }
            else if (PlayerInputs.isJumping)
            {
                gravity.y = JumpForce;
                // Cleared so one frame gives one jump, but PlayerInputs sets it again every frame
                // the button is held, so a held button jumps again on landing.
                PlayerInputs.isJumping = false;
            }
            else
            {
                // On the ground the fall starts again from one step of gravity, which keeps the controller grounded.
                gravity = Physics.gravity * Time.deltaTime;
            }
            #endregion

            m_CurrentMovement += gravity;


            m_CharacterTransform.rotation = Quaternion.Euler(
                0f,
                m_CameraTransform.rotation.eulerAngles.y,
                0f);

            // Velocities are per second, so they are scaled by frame time once, here.
            m_character.Move(m_CurrentMovement * Time.deltaTime);
        }
    }
}

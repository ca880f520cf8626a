/*
 * Sets up each spawned player object for its owner or for other clients, and tracks kills. Start
 * hides the personal canvas. The owner then removes the world-space name canvas, tags the object
 * Player, and wires the camera, IK, indicators and minimap to it; other clients instead remove the
 * personal canvas and show the owner's nickname. Every copy then registers with PUN_NetworkManager
 * under its owner ID, which later kill and removal lookups use.
 */
using UnityEngine;

public class PlayerManager : PlayerBase {


    #region </_WorldUI_/>

    [Header("World UI")]
    public GameObject WorldCanvas;
    public UnityEngine.UI.Text PlayerName;
    #endregion

    #region </_LocalUI_/>
    [Header("Loacl UI")]
    public GameObject PlayerCanvas;
    public UnityEngine.UI.Text PlayerKills;

    #endregion

    #region </_Stats_/>

    [Header("Stats")]
    public Teams PlayeraTeam;
    public int KillCount;
    public UnityEngine.UI.Text KillLog;
    private Animator m_KillLog;

    #endregion

    private void Start()
    {
        PlayerCanvas.SetActive(false);
        m_KillLog = KillLog.GetComponent<Animator>();

        if (PhotonView.isMine)
        {
            SetOwnerProperties();
        }
        else
        {
            SetClientProperties();
        }

        PUN_NetworkManager.Instance.AddPlayerToList(this, PhotonView.ownerId.ToString());
    }

    void SetOwnerProperties()
    {
        Destroy(WorldCanvas);
        gameObject.tag = "Player";
        PlayerCanvas.SetActive(true);

        PlayerCamera.SetPlayer(transform, this);
        PlayerIK.Initialize(PlayerCamera.transform.GetChild(0));
        GetComponentInChildren<bl_IndicatorManager>().LocalPlayer = transform;
        gameObject.GetComponent<bl_MiniMapItem>().enabled = false;
        FindObjectOfType<bl_MiniMap>().SetTarget(gameObject);
    }

    void SetClientProperties()
    {
        Destroy(PlayerCanvas);
        // The name canvas renders for the scene's MainCamera-tagged camera, which must exist.
        WorldCanvas.GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        PlayerName.text = PhotonView.owner.NickName;
        gameObject.GetComponent<bl_MiniMapItem>().enabled = true;
    }

    /// <summary>
    /// Runs on every client through PUN_NetworkManager, so every copy keeps a count, but only the
    /// owner's counter text changes.
    /// </summary>
    public void IncreaseKills()
    {
        KillCount++;
        if (PhotonView.isMine)
        {
            PlayerKills.text = KillCount.ToString();
        }
    }

    /// <summary>
    /// Sent to all clients by PUN_NetworkManager.IncreaseKills; only the owner shows the kill
    /// banner.
    /// </summary>
    [PunRPC]
    public void PlayerKilled(string killedName)
    {
        if (PhotonView.isMine)
        {
            KillLog.text = "You killed <color=#bf2424>" + killedName + "</color>";
            m_KillLog.SetTrigger("Kill");
        }
    }

    /// <summary>
    /// Offline counterpart with no ownership check, because it is called directly.
    /// </summary>
    public void PlayerKilledOffline(string killedName)
    {
        KillLog.text = "You killed <color=#bf2424>" + killedName + "</color>";
        m_KillLog.SetTrigger("Kill");
    }
}

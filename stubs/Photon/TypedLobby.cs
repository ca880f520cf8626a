// Stand-in for Photon PUN (classic): a lobby reference.
public class TypedLobby
{
}

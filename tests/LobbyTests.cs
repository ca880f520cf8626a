// The lobby against bots and online, and its failed connections.
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
    [Fact]
    public void VsAILobbyMakesOfflineRoomCountsDownAndStartsBattle()
    {
        // vsAI needs no server: Connect finds a game at once in offline mode, then shows the
        // waiting status for 3 seconds before the match manager appears with the local player as
        // number 1.
        ToLobby();
        Host.Click("Connect");
        Assert.Equal("GAME FOUND", Screen("StatusText"));
        Assert.True(PhotonNetwork.offlineMode);
        Engine.Run(3f);
        Assert.Contains("WAITING FOR PLAYERS", Screen("StatusText"));
        RunUntil(() => Find<PUN_NetworkManager>(), 10f);
        Assert.Equal(1, GameManager.Instance.CurrentPlayer);
    }

    [Fact]
    public void OnlineLobbyCreatesTheModesRoomAndWaitsForEnoughPlayers()
    {
        ToLobby(gameModes.FFA);
        Host.Click("Connect");
        Engine.Frame();
        Assert.Equal("SEARCHING FOR GAME", Screen("StatusText"));
        // 0.1 seconds of frames are enough for the search to find a game.
        RunUntil(() => Screen("StatusText") == "GAME FOUND", 0.1f);
        Room room = PhotonNetwork.room;
        // The room is named after the mode, holds up to 10 players and carries the mode as a
        // custom property.
        Assert.Equal("FFA", room.Name);
        Assert.Equal(10, room.MaxPlayers);
        Assert.Equal(gameModes.FFA, room.CustomProperties["GameMode"]);
        // Alone for 13 seconds, no match starts. One more player is enough to start it and close
        // the room.
        Engine.Run(13f);
        Assert.Null(Find<PUN_NetworkManager>());
        PhotonNetwork.AddRemotePlayer("Rival");
        RunUntil(() => Find<PUN_NetworkManager>(), 13f);
        Assert.False(room.IsOpen);
    }

    [Fact]
    public void RandomJoinKeepsToTheModeAndATakenNameLetsTheServerNameTheRoom()
    {
        // Only Engine is reset between the four rounds, not PhotonNetwork, so rooms left by
        // earlier rounds can still be joined. Round one leaves an open TDM room holding Rival.
        ToLobby(gameModes.TDM);
        Host.Click("Connect");
        RunUntil(() => Screen("StatusText") == "GAME FOUND", 0.1f);
        PhotonNetwork.AddRemotePlayer("Rival");
        PhotonNetwork.LeaveRoom();

        Engine.Reset();
        ToLobby(gameModes.FFA);
        Host.Click("Connect");
        RunUntil(() => Screen("StatusText") == "GAME FOUND", 0.1f);
        Assert.Equal("FFA", PhotonNetwork.room.Name);
        PhotonNetwork.AddRemotePlayer("Rival");
        // Round two leaves a closed FFA room with Rival in it.
        PhotonNetwork.room.IsOpen = false;
        PhotonNetwork.LeaveRoom();

        Engine.Reset();
        ToLobby(gameModes.FFA);
        Host.Click("Connect");
        RunUntil(() => Screen("StatusText") == "GAME FOUND", 0.1f);
        // Round three asks for FFA again. The closed room holding the name cannot be joined, so a
        // new FFA room is made holding only this player.
        Assert.Equal(gameModes.FFA, PhotonNetwork.room.CustomProperties["GameMode"]);
        Assert.Equal(1, PhotonNetwork.room.PlayerCount);
        PhotonNetwork.LeaveRoom();

        Engine.Reset();
        ToLobby(gameModes.TDM);
        Host.Click("Connect");
        RunUntil(() => Screen("StatusText") == "GAME FOUND", 0.1f);
        // Round four asks for TDM and joins the room from round one, where Rival still is: 2
        // players.
        Assert.Equal(2, PhotonNetwork.room.PlayerCount);
    }

    [Fact]
    public void AbortHidesStatusAndALostConnectionIsShown()
    {
        ToLobby(gameModes.FFA);
        Host.Click("Connect");
        Host.Click("Abort");
        // After Abort the status label is inactive, so Screen gives null, and the player is off
        // the network. No match appears even after 13 seconds.
        Assert.Null(Screen("StatusText"));
        Assert.False(PhotonNetwork.connected);
        Engine.Run(13f);
        Assert.Null(Find<PUN_NetworkManager>());

        Host.Click("Connect");
        // A connection lost during the search shows the failure text at once, with no frame run.
        PhotonNetwork.LoseConnection();
        Assert.Equal("CONNECTION TO SERVER FAILED", Screen("StatusText"));
    }
}

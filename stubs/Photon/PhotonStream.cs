// Stand-in for Photon PUN (classic): the stream an IPunObservable writes to or reads from.
using System.Collections.Generic;

public class PhotonStream
{
    readonly List<object> data;
    int index;

    public PhotonStream(bool write, object[] incomingData)
    {
        isWriting = write;
        data = incomingData == null ? new List<object>() : new List<object>(incomingData);
    }

    public bool isWriting { get; }

    public void SendNext(object obj)
    {
        data.Add(obj);
    }

    public object ReceiveNext()
    {
        return data[index++];
    }

    public object[] ToArray()
    {
        return data.ToArray();
    }
}

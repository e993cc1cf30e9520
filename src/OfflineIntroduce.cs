/*
 * Shows an info panel hidden at Start, opened by infoBtn and closed by closeBtn through NGUI click
 * listeners.
 */
using UnityEngine;

public class OfflineIntroduce : MonoBehaviour {
    public GameObject infoBtn,closeBtn,infoPanel;
    void Start()
    {
        infoPanel.SetActive(false);
        UIEventListener.Get(infoBtn).onClick = Open;
        UIEventListener.Get(closeBtn).onClick = Close;
    }

    void Open(GameObject g)
    {
        infoPanel.SetActive(true);
    }

    void Close(GameObject g)
    {
        infoPanel.SetActive(false);
    }
}

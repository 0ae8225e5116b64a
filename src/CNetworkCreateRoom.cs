using UnityEngine;
using UnityEngine.UI;

using System.Xml.Serialization;


using Google.GData.Client;
using Google.GData.Spreadsheets;

public class CNetworkCreateRoom : MonoBehaviour {
    public Transform select;

    public void selectMap(string s)
    {
       transform.root.GetComponent<CPhotonNetWorkRoom>().mapname = s;
        select.transform.position = transform.position;
    }
}

using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using DorteRia.Util;

/// <summary>
/// On the "SyncManager" object: builds the JSON of request payloads, and keeps the play records made
/// without a connection.
/// </summary>
public class c_synchronize : MonoBehaviour {
    public List<Dictionary<string, object>> syncList = new List<Dictionary<string, object>>();

    // {"key":"value",...} in the dictionary's order.
    public string MakeJson(Dictionary<string, string> data) {
        return JsonSerializer.Serialize(data);
    }

    public void AddSync(int type, int[] seq) {
        syncList.Add(new Dictionary<string, object> { { "type", type }, { "seq", seq } });
    }

    // The queued records as one JSON array, then the queue is emptied.
    public string MakeJsonToSync() {
        string json = JsonSerializer.Serialize(syncList);
        c_util.N_LOG("sync : " + json);
        syncList.Clear();
        return json;
    }
}

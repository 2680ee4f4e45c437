/*
 * Checks network reachability once when this component wakes, then stores the result and the
 * current local time in c_gv.
 */
using UnityEngine;
using DorteRia.Global.GlobalVariable;
using DorteRia.Util;

namespace DorteRia.Networks
{
    public class c_chk_net : MonoBehaviour
    {
        void Awake()
        {
			DorteRia.Global.GlobalVariable.c_gv.tNettime = System.DateTime.Now;

            c_gv.bNetConn = bConnNet();
        }

        bool bConnNet()
        {
            // Only NotReachable counts as offline; any carrier or local network route counts as
            // connected, without contacting a server.
            if ((Application.internetReachability) == NetworkReachability.NotReachable)
            {
                c_util.N_LOG("NET DIS");
                return false;
            }
            else
            {
                c_util.N_LOG("NET CONN");
                return true;
            }
        }
    }
}

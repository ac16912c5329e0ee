// Stand-in for Photon PUN (Photon.Pun, Photon.Realtime): one client that is the whole room; no network.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon.Pun
{
    public class PunRPC : Attribute { }

    public enum RpcTarget { All }

    public class PhotonStream { }
    public class PhotonMessageInfo { }

    public interface IPunObservable
    {
        void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
    }

    public class PhotonView : MonoBehaviour
    {
        // True unless the host marks the view as another player's.
        public bool IsMine { get; set; } = true;
        public List<Component> ObservedComponents = new List<Component>();

        // Runs the [PunRPC] method of that name on this view's object at once.
        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>())
            {
                var method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null && method.IsDefined(typeof(PunRPC)))
                {
                    method.Invoke(behaviour, parameters);
                }
            }
        }

        void Update()
        {
            foreach (IPunObservable observed in ObservedComponents)
            {
                observed.OnPhotonSerializeView(new PhotonStream(), new PhotonMessageInfo());
            }
        }
    }

    public static class PhotonNetwork
    {
        // The stand-in for Unity's Resources folder: the host registers how each prefab is made, inactive.
        public static Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();

        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
        {
            var instance = Prefabs[prefabName]();
            instance.transform.position = position;
            instance.SetActive(true);
            return instance;
        }
    }
}

namespace Photon.Realtime
{
    // The namespace the scripts import; nothing in it is called.
    public class Player { }
}

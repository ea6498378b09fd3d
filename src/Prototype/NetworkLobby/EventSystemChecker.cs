using UnityEngine;
using UnityEngine.EventSystems;

namespace Prototype.NetworkLobby
{
    //scene event cheker, add event system to scene if don't exist
    public class EventSystemChecker : MonoBehaviour
    {
        /// <summary>
        /// Runs in Awake so the event system exists before any Start. forceModuleActive keeps the
        /// input module processing input.
        /// </summary>
        void Awake()
        {
            if (!FindObjectOfType<EventSystem>())
            {
                GameObject obj = new GameObject("EventSystem");
                obj.AddComponent<EventSystem>();
                obj.AddComponent<StandaloneInputModule>().forceModuleActive = true;
            }
        }
    }
}

/*
 * At Awake, creates an EventSystem with a force-active StandaloneInputModule if the scene has
 * none, so UI input works.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemChecker : MonoBehaviour
{
    private void Awake()
    {
        if (!FindObjectOfType<EventSystem>())
        {
            var eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<EventSystem>();
            var standaloneInputModule = eventSystem.AddComponent<StandaloneInputModule>();
            standaloneInputModule.forceModuleActive = true;
        }
    }
}

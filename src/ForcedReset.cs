using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(GUITexture))]
public class ForcedReset : MonoBehaviour
{
    /// <summary>
    /// Needs a "ResetObject" button registered with CrossPlatformInputManager to ever trigger.
    /// </summary>
    private void Update()
    {
        //if we need to reset
        if (CrossPlatformInputManager.GetButtonDown("ResetObject"))
        {
            //reload the first scene
            SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
        }
    }
}

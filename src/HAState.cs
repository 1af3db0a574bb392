/*
 * Toggles an Image between two sprites fetched by name through GUtil.GetSprite and keeps the
 * current state in isOn. If the same GameObject has a Button, each click flips the state.
 */
using UnityEngine;
using UnityEngine.UI;

public class HAState : MonoBehaviour
{
    public string stateStringOn;
    public string stateStringOff;
    public Image image;
    public bool isOn;

    private void Awake()
    {
        if (GetComponent<Button>())
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
        }
    }

    public void SetState(bool isOn)
    {
        if (image == null)
        {
            // When no Image was assigned, this falls back to the Image on this GameObject.
            image = GetComponent<Image>();
        }
        image.sprite = GUtil.GetSprite(isOn ? stateStringOn : stateStringOff);
        image.SetNativeSize();
        this.isOn = isOn;
    }

    private void OnClick()
    {
        this.SetState(!this.isOn);
    }
}

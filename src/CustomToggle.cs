using UnityEngine;
using UnityEngine.UI;

public class CustomToggle : MonoBehaviour
{
    Toggle toggle;
    public Sprite offSprite;
    public Sprite onSprite;

    void Awake()
    {
        // Needs a Toggle on the same GameObject, or GetComponent returns null.
        toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(OnValueChanged);
        // A toggle set while its screen was still inactive shows that state on its first awake.
        OnValueChanged(toggle.isOn);
    }
    void OnValueChanged(bool value)
    {
        toggle.image.sprite = value ? onSprite : offSprite;
    }
}

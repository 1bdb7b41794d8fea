using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    [SerializeField] private AudioSource FX;
    [SerializeField] private AudioClip hoverFX, clickFX;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void HoverSound()
    {
        FX.PlayOneShot(hoverFX);
    }

    public void ClickSound()
    {
        FX.PlayOneShot(clickFX);
    }
}

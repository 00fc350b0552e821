/*
 * Settings panel whose two sliders are loaded from ManagerSound's music and sound volumes on every
 * enable. The public ChangeMusic and ChangeSound copy slider values back, and this class adds no
 * listener for them. Back hides the panel.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class PanelSetting : MonoBehaviour
{
    public Slider sliderMusic;
    public Slider sliderSound;
    public Button btnBack;

    void Start()
    {
        btnBack.onClick.AddListener(() => {
            gameObject.SetActive(false);
        });
    }
    void OnEnable()
    {
        sliderMusic.value = ManagerSound.Instance.MusicVolume;
        sliderSound.value = ManagerSound.Instance.SoundVolume;
    }
    public void ChangeMusic()
    {
        ManagerSound.Instance.MusicVolume = sliderMusic.value;
    }

    public void ChangeSound()
    {
        ManagerSound.Instance.SoundVolume = sliderSound.value;
    }
}

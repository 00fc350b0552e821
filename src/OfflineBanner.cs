/*
 * Offline banner that shows a more-game entry and scrolls its tall image up and down inside the
 * banner's frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfflineBanner : MonoBehaviour {

    public Image ScrollImg;
    public Image IconImg;
    public RectTransform ImgRectTransform;
    public Text TextGameName;
    
    public string GameLink;

    public float Height = 300;
    public float ScrollSpeed = 10;

    private int _sign = 1;

    void Start()
    {
        // Height is how far the image overhangs the banner, e.g. a 500-high image in a 200-high
        // banner gives 300.
        Height = ImgRectTransform.sizeDelta.y - GetComponent<RectTransform>().sizeDelta.y;
    }

    void Update()
    {
        // The image moves ScrollSpeed units per second and reverses at 0 and at Height, so a 300
        // overhang at ScrollSpeed 10 takes 30 seconds each way.
        ImgRectTransform.anchoredPosition += Time.deltaTime * Vector2.up * ScrollSpeed * _sign;
        if (ImgRectTransform.anchoredPosition.y >= Height || ImgRectTransform.anchoredPosition.y <= 0)
        { 
            _sign = -_sign;
        }
    }

    public void OnButtonInstallClicked()
    {
        print("Click instal game: " + TextGameName +", gamelink: "+GameLink);
        Application.OpenURL(GameLink);
    }

    public void SetInfor(MoreGameInfor infor)
    {
        var texture = FileController.ReadImageFromReources(infor.ResourceName);
        if (texture != null)
        {
            TextGameName.text = infor.GameName;
            GameLink = infor.GameLink;
            
            IconImg.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
            ScrollImg.sprite = IconImg.sprite;
        }
    }
}

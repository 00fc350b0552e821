/*
 * Full-screen offline ad panel that shows one more-game entry, opens its link when install is
 * pressed, and slides itself away on close.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OffineFull : MonoBehaviour  
{
    public Image ScrollImg;
    public Image IconImg;
    public RectTransform ImgRectTransform;
    public Text TextGameName;

    public string GameLink;

    public void OnButtonInstallClicked()
    {
        print("Click instal game: " + TextGameName + ", gamelink: " + GameLink);
        Application.OpenURL(GameLink);
    }

    public void ButtonCloseClick()
    {
        // Slides down by the parent's height over 0.3 seconds, then deactivates and restores the
        // Google banner if ManagerAds still has it requested.
        GetComponent<RectTransform>().DOAnchorPosY(-transform.parent.GetComponent<RectTransform>().sizeDelta.y, 0.3f, false ).OnComplete(() =>
            {
                gameObject.SetActive(false);
                print("Close ads");
                if (ManagerAds.Instance.IsShowBanner)
                {
                    GoogleAds.Instance.ShowBanner();
                }
            });
    }

    public void SetInfor(MoreGameInfor infor)
    {
        // Without a cached image nothing changes, so the panel keeps the previous entry's content.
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

/*
 * Describes one more-game entry and implements the clickable, pulsing tile that shows it. A
 * MoreGameItem is an Image whose first child holds the name Text. Init sets the entry, and
 * PlayerAnimation builds the tile's sprite from MoreGame.Instance.Textures at the entry's Index.
 * Enabling or disabling the tile shows or hides the name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

[Serializable]
public class MoreGameInfor
{
    public string GameName;
    public int Index;
    public string GameLink;
    public string GameIcon;
    public string ResourceName;
}

public class MoreGameItem : Image, IPointerClickHandler
{

    public MoreGameInfor Infor;

    private Text _textName;

    /// <summary>
    /// The label must be found in Awake, because OnEnable, which Unity calls right after, uses it.
    /// </summary>
    protected override void Awake()
    {
        _textName = transform.GetChild(0).GetComponent<Text>();
        base.Awake();
    }


    #region override

    protected override void OnEnable()
    {
        _textName.enabled = true;
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        _textName.enabled = false;
        transform.DOKill();
        base.OnDisable();
    }

    protected override void Start()
    {
        base.Start();
        color = new Color(0f, 0f, 0f, 0f);
    }

    #endregion

    #region Command

    public void Init(MoreGameInfor infor)
    {
        Infor = infor;
        _textName.text = infor.GameName;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Application.OpenURL(Infor.GameLink);
    }

    public void PlayerAnimation()
    {
        transform.DOKill();
        var texture = MoreGame.Instance.Textures[Infor.Index];
        sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
        color = new Color(0f, 0f, 0f, 0f);
        transform.localScale = Vector3.one;
        // Fades from transparent to white over 0.3 seconds on unscaled time, while the scale
        // pulses toward 1.2 and back indefinitely until DOKill here or in OnDisable.
        this.DOColor(Color.white, 0.3f).SetUpdate(true);
        transform.DOScale(new Vector3(1.2f, 1.2f, 2f), 1f).SetLoops(-1,LoopType.Yoyo);
    }

    #endregion


}

using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

public class Riu : MonoBehaviour
{
    public Vector3[] lstpoints;
    [SerializeField]
    private Transform _line;
    [SerializeField]
    private Transform _obj;
    public float Leng = 4;

    public void SetPoint(Vector3[] points)
    {
        lstpoints = points;
        // Needs at least two points. Only their vertical gap sets the length.
        SetLeng(points[0], points[1]);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    [ContextMenu("Init")]
    void Init()
    {
        transform.rotation = Quaternion.Euler(new Vector3(0,0,-30));
        transform.DORotate(new Vector3(0,0,30), 2).SetEase(Ease.InOutSine)
            .SetLoops(-1, LoopType.Yoyo);

        var sprite = _line.GetComponent<SpriteRenderer>();
        // The stretch is computed from the sprite's own height: the renderer's bounds are in world
        // space, so the turn above and the current scale would change them.
        _line.transform.localScale = Vector3.one;
        _line.transform.localScale = new Vector3(1, Leng/sprite.sprite.bounds.size.y, 1);

        _obj.localPosition = new Vector3(0, -Leng);
    }

    public void SetLeng(Vector2 v1, Vector2 v2)
    {
        Leng = Mathf.Abs(v1.y - v2.y);
        Init();
    }
}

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
        // Reset first, because bounds.size includes the current scale. The stretch below is then
        // computed from the unscaled sprite height.
        _line.transform.localScale = Vector3.one;
        _line.transform.localScale = new Vector3(1, Leng/sprite.bounds.size.y, 1);

        _obj.localPosition = new Vector3(0, -Leng);
    }

    public void SetLeng(Vector2 v1, Vector2 v2)
    {
        Leng = Mathf.Abs(v1.y - v2.y);
        Init();
    }
}

/*
 * Shared enemy component holding the Spine animation, type tag and the attack types that can kill
 * it, which starts an enemy by sending SetInit to every script on the same object.
 */
using UnityEngine;
using Spine.Unity;
public class SKEnemy : MonoBehaviour
{
    public TypeEnemy type;
    public SkeletonAnimation skAni;
    internal MonoBehaviour cls;
    public LayerMask layerMask;
    public SkEnemyCheck checkUp;
    public LayerMask vacham;
    public TypeAttack[] typesAttack;
    public bool isDie;

    void OnEnable()
    {
        transform.localRotation = Quaternion.identity;
    }
    internal void Init(TypeEnemy prType)
    {
        type = prType;
        gameObject.SendMessage("SetInit", SendMessageOptions.DontRequireReceiver);
        // SetInit has already run here, so the Boss2 and Boss3 offsets apply after their own
        // setup.
        if(type == TypeEnemy.Boss2)
        {
            transform.position = transform.position+new Vector3(0,-0.35f);
        }
        if(type == TypeEnemy.Boss3)
        {
            transform.position = transform.position + new Vector3(0.3f, -0.35f);
        }
    }

    void OnDisable()
    {
        // Raises the static killEnemy flag whenever any enemy is disabled.
        GamePlayManager.killEnemy = true;
        StopAllCoroutines();
    }
}

using UnityEngine;

[CreateAssetMenu(fileName = "MapConfig", menuName = "GameConfiguration/MapConfig", order = 1)]
public class MapConfig : ScriptableObject {
    public string[] title;
    public bool commingsoon;
    public Sprite[] spriteBg;
    public Vector3[] posBg;
}

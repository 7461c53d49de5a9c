using UnityEngine;

/// <summary>
/// One track in the level menu. The object's name is the name of the track's scene.
/// </summary>
public class Level : MonoBehaviour {

    public string levelName;
    public int levelPrice;
    public Sprite levelImageSprite;
    public Sprite levelOutlineSprite;

    float levelHighestScore;

    public float LevelHighestScore {
        get { return levelHighestScore; }
        set { levelHighestScore = value; }
    }
}

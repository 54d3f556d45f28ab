// One level's data, set with the scene.
[System.Serializable]
public class LevelData
{
    public CarData CarData;
}

// A level's car data; nothing reads one yet.
[System.Serializable]
public class CarData
{
}

/// <summary>
/// A serializable entry that carries only a track name.
/// </summary>
[System.Serializable]
public class AudioClipRef
{
    public string name;
}

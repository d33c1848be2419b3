/// <summary>
/// Holds the music switch, three volume levels and a colour value.
/// </summary>
public class OptSound
{
    public bool isPlayMusic;
    public float BGM_Volume;
    public float SE_Volume;
    public float Voice_Volume;
    public float ColorValue;
}

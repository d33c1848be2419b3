/// <summary>
/// One terms-of-service text and its version (DataManager.MakeAgreeMentFile).
/// </summary>
public class AgreeMentFile
{
    public string termVer;
    public string termText;
}

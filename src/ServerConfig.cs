/// <summary>
/// A serializable holder for one server config entry: client version strings per platform, an open
/// flag with close and open times and a reason, and season end, start and current numbers. The
/// constructor copies each argument into the field of the same name.
/// </summary>
[System.Serializable]
public class ServerConfig
{
    public int id;
    public string AndroidVersion;
    public string IOSVersion;
    public int isOpen;
    public string timeClose;
    public string timeOpen;
    public string reason;
    public int seasonTimeEnd;
    public int seasonTimeStart;
    public int currentSeason;

    public ServerConfig(int id, string AndroidVersion, string IOSVersion, int isOpen, string timeClose, string timeOpen, string reason, int seasonTimeEnd, int seasonTimeStart, int currentSeason)
    {
        this.id = id;
        this.AndroidVersion = AndroidVersion;
        this.IOSVersion = IOSVersion;
        this.isOpen = isOpen;
        this.timeClose = timeClose;
        this.timeOpen = timeOpen;
        this.reason = reason;
        this.seasonTimeEnd = seasonTimeEnd;
        this.seasonTimeStart = seasonTimeStart;
        this.currentSeason = currentSeason;
    }
}

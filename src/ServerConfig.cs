/// <summary>
/// Which entry of Casino_Config.allServer is used.
/// </summary>
public enum ServerType
{
    Main,
    Backup
}

public enum ConnectionType
{
    WebSocket,
    ChooseServer
}

/// <summary>
/// Created by Casino_Config at start; nothing reads it yet.
/// </summary>
public class ServerConfig
{
}

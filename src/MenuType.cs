/// <summary>
/// Menu screens. The value is the screen's slot in UIManager.MenuList; the name is the analytics
/// category. DownloadManagerDetails and Welcome are never drawn.
/// </summary>
public enum MenuType
{
    MainMenu = 0,
    EngineSelectionMenu = 1,
    CompartmentSelectionMenu = 2,
    QuickModeMenu = 3,
    OptionsMenu = 4,
    DownloadManager = 5,
    CarrierSelectionMenu = 6,
    CareerLevelSelection = 7,
    RouteSelectionMenu = 8,
    Express = 9,
    LoadingScreen = 10,
    DriveSelection = 11,
    DownloadManagerDetails = 12,
    DownloadList = 13,
    Welcome = 14
}

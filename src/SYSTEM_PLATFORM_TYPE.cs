// Platform codes the back office puts on its entries (0 unknown, 1 other, 2 Android, 3 iOS).
public enum SYSTEM_PLATFORM_TYPE
{
    ANDROID = 2,
    IOS = 3,
}

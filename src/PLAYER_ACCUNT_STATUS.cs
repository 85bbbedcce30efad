// Account status the back office reports in the config's player_status; 0 is a sound account.
public enum PLAYER_ACCUNT_STATUS
{
    ACCUNT_STATUS_OK = 0,
    STOP_RIGHT,
}

// Progress of one download group in TDownloadManager.
public enum DL_STATUS
{
    NOT_YET = 0,
    DOWNLOADING,
    SUCCESS,
}

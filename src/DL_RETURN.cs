// Result of a file-server download step in TDownloadManager; its listeners get 0 on success and 2 on a failed step.
public enum DL_RETURN
{
    SUCCESS = 0,
    NETWORK_ERROR = 2,
}

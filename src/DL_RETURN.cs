// Result of a file-server download step in TDownloadManager; SUCCESS is 0, the value its listeners get on success.
public enum DL_RETURN
{
    SUCCESS = 0,
    NETWORK_ERROR,
}

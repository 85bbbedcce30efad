// Result of a back-office request step in TBOManager; SUCCESS is 0, the value its listeners get on success.
public enum BO_RETURN
{
    SUCCESS = 0,
    NETWORK_ERROR,
    BO_ERROR,
}

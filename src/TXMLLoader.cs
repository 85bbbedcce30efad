/// <summary>
/// Holds a list of T read from XML, either from a file path through TXMLSaveLoad.LoadXml or from an
/// XML string through DeserializeObject. Initial chooses the source through iIsContent; both paths
/// replace m_DataList and set m_IsInitial, which GetData checks before indexing.
/// </summary>
public class TXMLLoader<T> {
    public System.Collections.Generic.List<T> DataList {
        get {
            return this.m_DataList;
        }
    }
    protected System.Collections.Generic.List<T> m_DataList;
    protected bool m_IsInitial;
    protected System.Threading.Thread m_Thread;
    protected string m_FilePath;
    protected object m_Lock;
    public TXMLLoader() {
        this.m_Lock = new object();
    }
    /// <summary>
    /// Drops the list and aborts m_Thread if one was set.
    /// </summary>
    ~TXMLLoader() {
        if (this.m_DataList != null) {
            this.m_DataList = null;
        }
        if (this.m_Thread != null) {
            this.m_Thread.Abort();
            this.m_Thread = null;
        }
        this.m_Lock = null;
    }
    public void Initial(string iFilePath, bool iIsContent = false) {
        // In the editor outside play mode, any existing list is cleared first; both branches
        // otherwise load the same way.
        if (UnityEngine.Application.isEditor && !UnityEngine.Application.isPlaying) {
            if (this.m_DataList != null) {
                this.m_DataList.Clear();
                this.m_DataList = null;
            }
            if (iIsContent) {
                this.Parse(iFilePath);
            } else {
                this.LoadXML(iFilePath);
            }
        } else {
            if (iIsContent) {
                this.Parse(iFilePath);
            } else {
                this.LoadXML(iFilePath);
            }
        }
    }
    public void LoadXML(string iFilePath) {
        this.m_FilePath = iFilePath;
        // Cleared during the load so that GetData returns default until the list is assigned.
        this.m_IsInitial = false;
        this.LoadXMLByThread();
    }
    protected void LoadXMLByThread() {
        this.m_DataList = TXMLSaveLoad<System.Collections.Generic.List<T>>.LoadXml(XMLKIND.APPLICATION, this.m_FilePath, 0);
        UnityEngine.Resources.UnloadUnusedAssets();
        this.m_IsInitial = true;
    }
    public void Parse(string iXMLData) {
        this.m_DataList = (System.Collections.Generic.List<T>)TXMLSaveLoad<System.Collections.Generic.List<T>>.DeserializeObject(iXMLData, 0);
        this.m_IsInitial = true;
    }
    public bool IsInitial() {
        return this.m_IsInitial;
    }
    /// <summary>
    /// Returns default(T) before loading or when the index is out of range: with 3 items, index 3
    /// or -1 gives default.
    /// </summary>
    public T GetData(int iIndex) {
        if (!this.m_IsInitial) {
            return default(T);
        }
        if (iIndex < 0 || iIndex >= this.m_DataList.Count) {
            return default(T);
        }
        return this.m_DataList[iIndex];
    }
}
public static class XmlSaveLoadSet {
    /// <summary>
    /// Shared static path, starting empty.
    /// </summary>
    public static string s_Path = string.Empty;
}

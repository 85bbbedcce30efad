// One-shot prefab loader on its own object: loads a prefab from Resources on a later frame and hands it (or an instance of it) to the callback, or null when it is not there.
using UnityEngine;

public class TPrefabLoader : TLoader
{
    public delegate void AsyncLoadingPrefabComplete(GameObject iObj);

    protected event AsyncLoadingPrefabComplete m_PrefabLoadingCB;

    /// <summary>
    /// Loads iFolder/iName and hands a new instance of it to iCallback.
    /// </summary>
    public static void LoadPrefabWithInstance(string iName, string iFolder, AsyncLoadingPrefabComplete iCallback,
        string iObjName = "Load Prefab", bool iIsUnloadUnused = false)
    {
        Create(iObjName).StartLoad(iName, iFolder, iCallback, true, iIsUnloadUnused);
    }

    /// <summary>
    /// Loads iFolder/iName and hands the prefab itself to iCallback.
    /// </summary>
    public static void LoadPrefab(string iName, string iFolder, AsyncLoadingPrefabComplete iCallback,
        string iObjName = "Load Prefab", bool iIsUnloadUnused = false)
    {
        Create(iObjName).StartLoad(iName, iFolder, iCallback, false, iIsUnloadUnused);
    }

    protected static TPrefabLoader Create(string iObjName)
    {
        GameObject _Obj = new GameObject(string.IsNullOrEmpty(iObjName) ? "Load Prefab" : iObjName);
        return _Obj.AddComponent<TPrefabLoader>();
    }

    protected void StartLoad(string iName, string iFolder, AsyncLoadingPrefabComplete iCallback, bool iIsInstance, bool iIsUnloadUnused)
    {
        this.m_FileName = iName;
        this.m_FolderName = iFolder;
        this.m_PrefabLoadingCB = iCallback;
        this.m_IsCompelete = false;
        base.StartCoroutine(this.LoadPrefabAsync(iIsInstance, iIsUnloadUnused));
    }

    protected System.Collections.IEnumerator LoadPrefabAsync(bool iIsInstance, bool iIsUnloadUnused)
    {
        // The callback comes on a later frame, after the caller's own code has run.
        yield return null;
        GameObject _Prefab = TCoreTools.LoadResource<GameObject>(this.m_FileName, this.m_FolderName, false);
        GameObject _Result = null;
        if (_Prefab == null)
        {
            TDebug.Error("TPrefabLoader: no prefab " + this.m_FolderName + "/" + this.m_FileName);
        }
        else
        {
            _Result = iIsInstance ? (GameObject)Instantiate(_Prefab) : _Prefab;
        }
        if (iIsUnloadUnused)
        {
            Resources.UnloadUnusedAssets();
        }
        if (this.m_PrefabLoadingCB != null)
        {
            this.m_PrefabLoadingCB(_Result);
        }
        this.m_IsCompelete = true;
    }
}

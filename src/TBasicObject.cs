/// <summary>
/// Loads text tables and textures without blocking, each on a throwaway GameObject that removes
/// itself when done. The static LoadFile and LoadTexture helpers create a GameObject, add a loader
/// component and start a coroutine. That coroutine loads through TCoreTools.LoadResource or a WWW
/// request, spreads work across frames with yield return null, hands the result to the callback,
/// and sets m_IsCompelete so that TLoader.Update destroys the object on the following frame. Text
/// files become one string array per line, split on a comma or a tab; LoadFileImmediately does the
/// same parsing synchronously with no GameObject.
/// </summary>
public class TLoader : UnityEngine.MonoBehaviour {
    [UnityEngine.HideInInspector]
    public string m_FileName;
    [UnityEngine.HideInInspector]
    public string m_FolderName;
    /// <summary>
    /// Set by subclasses at the end of their coroutine; Update polls it every frame and then
    /// destroys the host object.
    /// </summary>
    protected bool m_IsCompelete = false;
    private void Update() {
        if (this.m_IsCompelete) {
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// Stops a pending load if the object is destroyed early, in which case its callback never
    /// fires.
    /// </summary>
    private void OnDestroy() {
        StopAllCoroutines();
    }
}
public class TTextFileLoader : TLoader {
    [UnityEngine.HideInInspector]
    public FILESEPARATETYPE m_SeparateType;
    /// <summary>
    /// Assigned with =, so it holds only the latest non-null callback; a null argument leaves any
    /// earlier handler in place.
    /// </summary>
    public event AsyncLoadingTextFileComplete m_TextFileLoadingCB;
    public void LoadTextFileByAsync(string iName, string iFolder, FILESEPARATETYPE iType, AsyncLoadingTextFileComplete iCallback) {
        this.m_FileName = iName;
        this.m_FolderName = iFolder;
        this.m_SeparateType = iType;
        if (iCallback != null) {
            this.m_TextFileLoadingCB = iCallback;
        }
        this.m_IsCompelete = false;
        base.StartCoroutine(this.LoadTextFileAsync(this.m_FileName, this.m_FolderName, this.m_SeparateType));
    }
    /// <summary>
    /// Yields one frame after loading and another before the callback; if the asset is not found,
    /// no callback fires, but the loader still completes and is destroyed.
    /// </summary>
    protected System.Collections.IEnumerator LoadTextFileAsync(string iName, string iFolder, FILESEPARATETYPE iType) {
        UnityEngine.TextAsset _Text = TCoreTools.LoadResource<UnityEngine.TextAsset>(iName, iFolder, false);
        yield return null;
        if (_Text != null) {
            System.Collections.ArrayList _TempArray = new System.Collections.ArrayList();
            System.IO.StringReader _Reader = new System.IO.StringReader(_Text.text);
            yield return null;
            char _Separator = ',';
            if (iType == FILESEPARATETYPE.COMMA) {
                _Separator = ',';
            } else if (iType == FILESEPARATETYPE.TAB) {
                _Separator = '\t';
            }
            // Counts down once per row, so it stops reading only after int.MaxValue rows.
            int _TempCount = int.MaxValue;
            while (true) {
                string _LineText = _Reader.ReadLine();
                // Reading stops at the first empty line as well as at end of text: "a\tb\n\nc"
                // yields only ["a","b"].
                if (string.IsNullOrEmpty(_LineText)) {
                    break;
                }
                // Empty fields are kept, so "a,,b" gives three entries.
                string[] _SplitText = _LineText.Split(_Separator);
                _TempArray.Add(_SplitText);
                _LineText = null;
                _SplitText = null;
                _TempCount--;
                if (_TempCount <= 0) {
                    break;
                }
            }
            yield return null;
            if (this.m_TextFileLoadingCB != null) {
                this.m_TextFileLoadingCB(_TempArray);
            }
            _TempArray = null;
            _Reader = null;
        }
        _Text = null;
        // Runs after local references are dropped, so that the text asset itself can be freed.
        UnityEngine.Resources.UnloadUnusedAssets();
        this.m_IsCompelete = true;
    }
    public static void LoadFile(string iFileName, string iFolderName, AsyncLoadingTextFileComplete iCallback, FILESEPARATETYPE iType = FILESEPARATETYPE.TAB, string iObjname = "Load Text") {
        UnityEngine.GameObject _Obj = new UnityEngine.GameObject(iObjname);
        TTextFileLoader _Loader = _Obj.AddComponent<TTextFileLoader>();
        if (_Loader) {
            _Loader.LoadTextFileByAsync(iFileName, iFolderName, iType, iCallback);
        }
    }
    /// <summary>
    /// Same parsing with no frame yields; iIsFullPath is passed on to LoadResource.
    /// </summary>
    public static void LoadFileImmediately(string iFileName, string iFolderName, AsyncLoadingTextFileComplete iCallback, FILESEPARATETYPE iType = FILESEPARATETYPE.TAB, bool iIsFullPath = false) {
        UnityEngine.TextAsset _Text = TCoreTools.LoadResource<UnityEngine.TextAsset>(iFileName, iFolderName, iIsFullPath);
        if (_Text != null) {
            System.Collections.ArrayList _TempArray = new System.Collections.ArrayList();
            System.IO.StringReader _Reader = new System.IO.StringReader(_Text.text);
            char _Separator = ',';
            if (iType == FILESEPARATETYPE.COMMA) {
                _Separator = ',';
            } else if (iType == FILESEPARATETYPE.TAB) {
                _Separator = '\t';
            }
            int _TempCount = int.MaxValue;
            while (true) {
                string _LineText = _Reader.ReadLine();
                if (string.IsNullOrEmpty(_LineText)) {
                    break;
                }
                string[] _SplitText = _LineText.Split(_Separator);
                _TempArray.Add(_SplitText);
                _LineText = null;
                _SplitText = null;
                _TempCount--;
                if (_TempCount <= 0) {
                    break;
                }
            }
            if (iCallback != null) {
                iCallback(_TempArray);
            }
            _TempArray = null;
            _Reader = null;
        }
        _Text = null;
        UnityEngine.Resources.UnloadUnusedAssets();
    }
    public delegate void AsyncLoadingTextFileComplete(System.Collections.ArrayList array);
    public enum FILESEPARATETYPE : int {
        COMMA = 0,
        TAB = 1,
    }
}
/// <summary>
/// Its load methods are protected, so outside code reaches them through the static LoadTexture
/// overloads.
/// </summary>
public class TTextureLoader : TLoader {
    public delegate void AsyncLoadingTextureComplete(UnityEngine.Texture iTexture);
    public event AsyncLoadingTextureComplete m_TextureLoadingCB;
    protected void LoadTextureByAsync(string iName, string iFolder, AsyncLoadingTextureComplete iCallback) {
        this.m_FileName = iName;
        this.m_FolderName = iFolder;
        this.m_IsCompelete = false;
        if (iCallback != null) {
            this.m_TextureLoadingCB = iCallback;
        }
        base.StartCoroutine(this.LoadTextureAsync());
    }
    protected void LoadTextureByWWW(string iURL, AsyncLoadingTextureComplete iCallback) {
        this.m_FileName = iURL;
        if (iCallback != null) {
            this.m_TextureLoadingCB = iCallback;
        }
        base.StartCoroutine(this.LoadTextureWWW());
    }
    /// <summary>
    /// Both branches invoke the callback, so a missing texture reaches the callback as null.
    /// </summary>
    protected System.Collections.IEnumerator LoadTextureAsync() {
        UnityEngine.Texture _Texture = TCoreTools.LoadResource<UnityEngine.Texture>(this.m_FileName, this.m_FolderName, false);
        yield return null;
        if (_Texture != null) {
            if (this.m_TextureLoadingCB != null) {
                this.m_TextureLoadingCB(_Texture);
            }
            yield return null;
        } else {
            _Texture = null;
            if (this.m_TextureLoadingCB != null) {
                this.m_TextureLoadingCB(_Texture);
            }
            yield return null;
        }
        _Texture = null;
        UnityEngine.Resources.UnloadUnusedAssets();
        this.m_IsCompelete = true;
    }
    /// <summary>
    /// Yielding the WWW object waits until the download ends; on a non-empty error the failure is
    /// logged and the callback receives null.
    /// </summary>
    protected System.Collections.IEnumerator LoadTextureWWW() {
        UnityEngine.WWW _WWW = new UnityEngine.WWW(this.m_FileName);
        yield return _WWW;
        if (this.m_TextureLoadingCB != null) {
            if (string.IsNullOrEmpty(_WWW.error)) {
                this.m_TextureLoadingCB(_WWW.texture);
            } else {
                TDebug.Log("error loading " + this.m_FileName + "..." + _WWW.error);
                this.m_TextureLoadingCB(null);
            }
        }
        yield return null;
        _WWW = null;
        this.m_IsCompelete = true;
    }
    /// <summary>
    /// Loads from Resources by name and folder; a null callback still loads and then destroys the
    /// object.
    /// </summary>
    public static void LoadTexture(string iFileName, string iFolderName, AsyncLoadingTextureComplete iCallback = null, string iObjName = "LoadTexture") {
        UnityEngine.GameObject _Obj = new UnityEngine.GameObject(iObjName);
        TTextureLoader _Loader = _Obj.AddComponent<TTextureLoader>();
        if (_Loader) {
            _Loader.LoadTextureByAsync(iFileName, iFolderName, iCallback);
        }
    }
    /// <summary>
    /// Loads from a URL through WWW instead of from Resources.
    /// </summary>
    public static void LoadTexture(string iURL, AsyncLoadingTextureComplete iCallback = null, string iObjName = "LoadTexture") {
        UnityEngine.GameObject _Obj = new UnityEngine.GameObject(iObjName);
        TTextureLoader _Loader = _Obj.AddComponent<TTextureLoader>();
        if (_Loader) {
            _Loader.LoadTextureByWWW(iURL, iCallback);
        }
    }
}

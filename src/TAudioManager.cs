/*
 * Plays background music, sound effects and voices for the scene through one singleton component.
 * It owns a BGM child object with a single AudioSource, and an SE child object that holds one
 * AudioSource per playing effect or voice. Every clip is loaded asynchronously from mp3 files
 * under TGlobal.s_DataPath by the LoadFile coroutine, which hands the clip to a BGM, SFX or voice
 * handler. BGM changes run as a small state machine in Update: the old track fades out, the next
 * one loads, then it fades in. Sound effects are grouped into named settings collected from an
 * AudioData child in Awake, and PrepareSESetting must load one before PlaySound can find any clip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TAudioManager : MonoBehaviour {
    private const string AUDIO_PATH = @"Audio/";
    private const string AUDIO_FILE_EXTENSION = ".mp3";
    /// <summary>
    /// Length in seconds of both the fade-in and the fade-out, measured with the shared
    /// m_ElapsedTime.
    /// </summary>
    private const float FADE_TIME = 1.0f;
    public const float DEFAULT_BGM_VOLUME = 0.5f;
    /// <summary>
    /// Play-count sentinel: a record with this count loops on its own source and is never counted
    /// down or removed by Update; only StopSound or StopAllSound ends it.
    /// </summary>
    private const int INFINITE_LOOP = -1;
    protected static TAudioManager s_Instance;
    public static TAudioManager Instance
    {
        get
        {
            return s_Instance;
        }
    }

    private GameObject m_BGMObject;
    private GameObject m_SEObject;

    private float m_BGMVolume;
    private float m_SEVolume;
    private bool m_IsBGMMute = false;
    private bool m_IsSEMute = false;
    public float BGMVolume
    {
        get { return m_BGMVolume; }
        set 
        {
            // Clamped to 0..1, so 1.4 becomes 1. The source is only touched while playing; during
            // a fade Update recomputes the volume from this field every frame.
            m_BGMVolume = Mathf.Clamp(value, 0.0f, 1.0f);
            if (m_BGMAudioSource.isPlaying)
            {
                m_BGMAudioSource.volume = m_BGMVolume;
            }
        }
    }

    public float SEVolume
    {
        get { return m_SEVolume; }
        set 
        {
            // Pushes the clamped value to every tracked source at once; sources created later read
            // m_SEVolume in AddAudioSourceAndPlay.
            m_SEVolume = Mathf.Clamp(value, 0.0f, 1.0f);
            if (m_TrackingSEList != null)
            {
                for (int i = 0; i < m_TrackingSEList.Count; ++i)
                {
                    m_TrackingSEList[i].m_AudioSource.volume = m_SEVolume;
                }
            }
        }
    }

    public bool IsBGMMute
    {
        get { return m_IsBGMMute; }
        set
        {
            m_IsBGMMute = value;
            m_BGMAudioSource.mute = m_IsBGMMute;
        }
    }

    public bool IsSEMute
    {
        get { return m_IsSEMute; }
        set
        {
            m_IsSEMute = value;
            if (m_TrackingSEList != null)
            {
                for (int i = 0; i < m_TrackingSEList.Count; ++i)
                {
                    m_TrackingSEList[i].m_AudioSource.mute = m_IsSEMute;
                }
            }
        }
    }

    
    #region for BGM
    private AudioSource m_BGMAudioSource;

    private AudioClip m_BGMAudioClip;

    /// <summary>
    /// Path, with extension, of the track to load when the current fade-out ends; an empty path
    /// means the fade-out just stops the music.
    /// </summary>
    private string m_NextBGMPath = "";

    public enum eBGMState
    {
        None,
        FadeIn,
        FadeOut,
        Playing
    }
    
    #endregion
    /// <summary>
    /// Drives the BGM part of Update: None and Playing leave the volume alone, while FadeIn and
    /// FadeOut scale it over FADE_TIME.
    /// </summary>
    private eBGMState m_BGMState;

    #region for SE
    /// <summary>
    /// Index-aligned with m_SESettingGroupList, so entry i names the groups at entry i. Both stay
    /// null when Awake finds no AudioData child.
    /// </summary>
    private List<string> m_SESettingNameList;
    private List<List<TSEGroup>> m_SESettingGroupList;
    /// <summary>
    /// Groups of the setting chosen by PrepareSESetting; null until then, so PlaySound returns
    /// without playing before a setting is prepared.
    /// </summary>
    private List<TSEGroup> m_CurSEGroupList;
    /// <summary>
    /// One record per AudioSource started on the SE object, holding its remaining play count;
    /// OnDestroy sets it to null, which the null checks elsewhere test for.
    /// </summary>
    private List<TSERecord> m_TrackingSEList;
    /// <summary>
    /// Seconds since the last BGM fade began, shared by fade-in and fade-out; it grows in every
    /// Update and is reset to 0 whenever a fade starts.
    /// </summary>
    private float m_ElapsedTime;
    /// <summary>
    /// Holds the current frame number and the names played in it, so PlaySound can drop repeats
    /// within one frame.
    /// </summary>
    private TSEInFrame m_SEInFrame;
    
    #endregion

    void Awake()
    {
        // Only the first instance registers itself and builds its objects; a later instance keeps
        // these members null.
        if (s_Instance == null)
        {
            s_Instance = this;

            // set BGM object
            m_BGMObject = new GameObject();
            m_BGMObject.transform.parent = this.transform;
            m_BGMObject.name = "BGM";
            m_BGMAudioSource = m_BGMObject.AddComponent<AudioSource>();
            m_BGMAudioSource.playOnAwake = false;
            m_BGMAudioSource.mute = m_IsBGMMute;

            m_SEObject = new GameObject();
            m_SEObject.transform.parent = this.transform;
            m_SEObject.name = "SE";

            // initial members value
            m_BGMVolume = DEFAULT_BGM_VOLUME;
            m_SEVolume = 1.0f;
            m_IsBGMMute = false;
            m_IsSEMute = false;
            m_BGMState = eBGMState.None;
            m_CurSEGroupList = null;
            m_TrackingSEList = new List<TSERecord>();
            m_SEInFrame = new TSEInFrame();

            // collect data if exist
            GameObject _DataRoot = Extension.GetChildGameObject(this.transform, "AudioData");
            if (_DataRoot != null)
            {
                // Fills the setting lists from the AudioData child's children; without that child
                // they stay null.
                TAudioManager.CollectData(_DataRoot, out m_SESettingNameList, out m_SESettingGroupList);
            }
        }
    }

    void OnDestroy()
    {
        // Only the registered instance clears the singleton, so destroying a duplicate leaves the
        // live manager in place.
        if (s_Instance == this)
        {
            s_Instance = null;
            m_TrackingSEList.Clear();
            m_TrackingSEList = null;
            m_SEInFrame = null;
            m_SEObject = null;
            m_BGMObject = null;
        }
    }

    void Update()
    {
        m_ElapsedTime += Time.deltaTime;
        if (m_BGMState == eBGMState.FadeIn)
        {
            if (m_ElapsedTime < FADE_TIME)
            {
                // Linear ramp: with BGM volume 0.5 and 0.25 s elapsed, the volume is 0.5 * 0.25 /
                // 1.0 = 0.125.
                m_BGMAudioSource.volume = m_BGMVolume * (m_ElapsedTime / FADE_TIME);
            }
            else
            {
                m_BGMAudioSource.volume = m_BGMVolume;
                m_BGMState = eBGMState.Playing;
            }
        }
        else if (m_BGMState == eBGMState.Playing)
        {

        }
        else if (m_BGMState == eBGMState.FadeOut)
        {
            if (m_ElapsedTime < FADE_TIME)
            {
                // Mirror of the fade-in: 0.5 * (1 - 0.25 / 1.0) = 0.375 after 0.25 s.
                m_BGMAudioSource.volume = m_BGMVolume * (1 - m_ElapsedTime / FADE_TIME);
            }
            else if (!string.IsNullOrEmpty(m_NextBGMPath))
            {
                // Starts loading the queued track and drops the old clip; the state stays None
                // until OnBGMLoaded plays the new clip and starts the fade-in.
                StartCoroutine(LoadFile(TAudioData.AUDIO_TYPE.BGM, m_NextBGMPath));
                m_BGMAudioSource.clip = null;
                m_BGMState = eBGMState.None;
            }
            else
            {
                m_BGMAudioSource.Stop();
                m_BGMState = eBGMState.None;
            }
        }

        if (m_TrackingSEList != null)
        {
            // Walks backwards so RemoveAt does not shift records that are not yet visited.
            for (int i = m_TrackingSEList.Count - 1; i >= 0; --i)
            {
                TSERecord _Record = m_TrackingSEList[i];
                if (_Record.m_PlayCount == INFINITE_LOOP)
                {
                    continue;
                }
                if (_Record.m_AudioSource.isPlaying == false)
                {
                    // A finished source uses up one play. With a count of 3 the clip plays, is
                    // restarted at 2 and at 1, and is removed at 0, giving three plays.
                    _Record.m_PlayCount--;
                    if (_Record.m_PlayCount <= 0)
                    {
                        // remove this AS
                        GameObject.Destroy(_Record.m_AudioSource);
                        m_TrackingSEList.RemoveAt(i);
                    }
                    else
                    {
                        _Record.m_AudioSource.Play();
                    }
                }
            }
        }
    }

    /// <summary>
    /// use this function to prepare SE setting (sound effect group)
    /// </summary>
    public bool PrepareSESetting(string iSettingName)
    {
        bool _Found = false;
        List<TSEGroup> _GroupList = null;
        for (int i = 0; i < m_SESettingNameList.Count; ++i)
        {
            // The first setting with an equal name wins.
            if (m_SESettingNameList[i] == iSettingName)
            {
                _GroupList = m_SESettingGroupList[i];
                _Found = true;
                break;
            }
        }

        if (_Found == false)
        {
            return false;
        }

        // Switching to a different setting clears the clip lists of the old groups; choosing the
        // same setting again keeps the current list.
        if (m_CurSEGroupList == null)
        {
            m_CurSEGroupList = _GroupList;
        }
        else if (m_CurSEGroupList != _GroupList)
        {
            // unload older resource
            for (int i = 0; i < m_CurSEGroupList.Count; ++i)
            {
                m_CurSEGroupList[i].m_AudioClipList.Clear();
            }
            m_CurSEGroupList = _GroupList;
        }

        // load SE resource
        StartCoroutine(LoadSFX());

        return true;
    }    

    /// <summary>
    /// play background music with the specified bgm name
    /// </summary>
    public void PlayBGM(string iBGMName)
    {
        // With nothing playing, the track loads and fades in directly; otherwise it is queued in
        // m_NextBGMPath and Update fades the current track out first.
        if (m_BGMAudioSource.isPlaying == false)
        {
            StartCoroutine(LoadFile(TAudioData.AUDIO_TYPE.BGM, iBGMName + AUDIO_FILE_EXTENSION));
        }
        else
        {
            m_BGMAudioClip = null;
            m_NextBGMPath = iBGMName + AUDIO_FILE_EXTENSION;
            m_BGMState = eBGMState.FadeOut;
            m_ElapsedTime = 0.0f;
        }
    }

    /// <summary>
    /// stop bgm currently playing
    /// </summary>
    public void StopBGM()
    {
        // Fade-out with an empty next path, so Update stops the source once FADE_TIME has passed.
        if (m_BGMAudioSource.isPlaying == false)
            return;

        m_BGMAudioClip = null;
        m_NextBGMPath = string.Empty;
        m_BGMState = eBGMState.FadeOut;
        m_ElapsedTime = 0.0f;
    }

    /// <summary>
    /// play sound effect with the specified sound name
    /// </summary>
    public void PlaySound(string iGroupName, int iPlayCount = 1)
    {
        AudioClip _AC = null;
        bool _Found = false;

        // The first call in a new frame resets the per-frame list; a second request for the same
        // name in that frame returns without playing. Names are only added when a source actually
        // starts.
        if (m_SEInFrame.m_FrameCount != Time.frameCount)
        {
            m_SEInFrame.m_FrameCount = Time.frameCount;
            m_SEInFrame.m_SEPlayedList.Clear();
        }
        else if(m_SEInFrame.m_SEPlayedList.Contains(iGroupName))
        {
            return ;
        }

        if (m_CurSEGroupList == null)
        {
            return;
        }
        
        for (int i = 0; i < m_CurSEGroupList.Count; ++i)
        {
            if (m_CurSEGroupList[i].m_GroupName != iGroupName)
                continue;

            // A group whose clips have not loaded yet plays nothing.
            if (m_CurSEGroupList[i].m_AudioClipList.Count == 0)
            {
                break;
            }

            if (m_CurSEGroupList[i].m_PlayMode == eSEPlayMode.RANDOM)
            {
                // Random.Range with int bounds excludes the max, so the index stays inside the
                // clip list; an empty list is skipped above.
                int _Index = Random.Range(0, m_CurSEGroupList[i].m_AudioClipList.Count);
                if (m_CurSEGroupList[i].m_AudioClipList[_Index] != null)
                {
                    _AC = m_CurSEGroupList[i].m_AudioClipList[_Index];
                    _Found = true;
                }
                else
                {
                    _AC = null;
                }
            }
            else
            {
                // Sequential mode: with 3 clips and m_PlayIndex 2, clip 2 plays and the index
                // wraps from 3 to 0, so the next call plays clip 0. A null clip at the index plays
                // nothing and leaves the index unchanged.
                if (m_CurSEGroupList[i].m_PlayIndex >= m_CurSEGroupList[i].m_AudioClipList.Count)
                {
                    m_CurSEGroupList[i].m_PlayIndex = 0;
                }
                if (m_CurSEGroupList[i].m_AudioClipList[m_CurSEGroupList[i].m_PlayIndex] != null)
                {
                    _AC = m_CurSEGroupList[i].m_AudioClipList[m_CurSEGroupList[i].m_PlayIndex];
                    _Found = true;

                    m_CurSEGroupList[i].m_PlayIndex++;
                    if (m_CurSEGroupList[i].m_PlayIndex >= m_CurSEGroupList[i].m_AudioClipList.Count)
                    {
                        m_CurSEGroupList[i].m_PlayIndex = 0;
                    }
                }
                else
                {
                    _AC = null;
                }
            }
            break;
        }

        if (_AC == null)
        {
            return ;
        }

        AddAudioSourceAndPlay(_AC, iGroupName, iPlayCount);
    }

    protected void AddAudioSourceAndPlay(AudioClip iAC, string iGroupName, int iPlayCount)
    {
        if (m_TrackingSEList == null)
        {
            return ;
        }
        // Each play adds a new AudioSource component to the SE object, so overlapping plays of the
        // same group each get their own source.
        AudioSource _AudioSource = m_SEObject.AddComponent<AudioSource>();
        _AudioSource.clip = iAC;
        _AudioSource.volume = m_SEVolume;
        // Looping is left to the source only for INFINITE_LOOP; finite counts are replayed by
        // Update.
        if (iPlayCount == INFINITE_LOOP)
        {
            _AudioSource.loop = true;
        }
        else
        {
            _AudioSource.loop = false;
        }
        _AudioSource.mute = m_IsSEMute;
        _AudioSource.Play();
        TSERecord _Record = new TSERecord();
        _Record.m_GroupName = iGroupName;
        _Record.m_PlayCount = iPlayCount;
        _Record.m_AudioSource = _AudioSource;
        m_TrackingSEList.Add(_Record);
        m_SEInFrame.m_SEPlayedList.Add(iGroupName);
    }

    public void StopSound(string iGroupName)
    {
        if (m_TrackingSEList == null)
        {
            return ;
        }
        for (int i = m_TrackingSEList.Count - 1; i >= 0; --i)
        {
            TSERecord _Record = m_TrackingSEList[i];
            // Matches by substring, so a name also stops groups whose name contains it. Only the
            // most recently started match stops, because the loop breaks after one.
            if (_Record.m_GroupName.Contains(iGroupName))
            {
                _Record.m_AudioSource.Stop();
                GameObject.Destroy(_Record.m_AudioSource);
                m_TrackingSEList.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// play voice with the specified name
    /// </summary>
    public void PlayVoice(string iName)
    {
        StartCoroutine(LoadFile(TAudioData.AUDIO_TYPE.VOICE, iName + AUDIO_FILE_EXTENSION));
    }

    /// <summary>
    /// Returns 0 at once; the clip length, or 0 when no clip loaded, reaches the caller only
    /// through iCallback after the load finishes.
    /// </summary>
    public float PlayVoiceGetTime(string iName, System.Action<float> iCallback = null)
    {
        StartCoroutine(LoadFile(TAudioData.AUDIO_TYPE.VOICE, iName + AUDIO_FILE_EXTENSION, iCallback));
        return 0.0f;
    }

    /// <summary>
    /// stop all sound currently playing
    /// </summary>
    public void StopAllSound()
    {
        // Stops and destroys every tracked source, looping ones included, then empties the list.
        for (int i = m_TrackingSEList.Count - 1; i >= 0; --i)
        {
            TSERecord _Record = m_TrackingSEList[i];
            _Record.m_AudioSource.Stop();
            GameObject.Destroy(_Record.m_AudioSource);
        }
        m_TrackingSEList.Clear();
    }    

    #region for TSEGroupData
    // User this function to retrieve all sound effect data at runtime
    public static void CollectData(GameObject iDataRoot, out List<string> oNameList, out List<List<TSEGroup>> oGroupListList)
    {
        // Each child of iDataRoot is one setting: its name goes to oNameList, and each
        // TSEGroupData component on it becomes a TSEGroup in oGroupListList at the same index.
        // Clip lists are not filled here; LoadSFX does that later.
        oNameList = new List<string>();
        oGroupListList = new List<List<TSEGroup>>();
        Transform _RootTransform = iDataRoot.transform;
        for (int i = 0, _Count = _RootTransform.childCount; i < _Count; ++i)
        {
            GameObject _GameObject = _RootTransform.GetChild(i).gameObject;
            string _SettingName = _GameObject.name;
            TSEGroupData[] _GroupDataArray = _GameObject.GetComponents<TSEGroupData>();
            List<TSEGroup> _GroupDataList = new List<TSEGroup>();
            for (int j = 0; j < _GroupDataArray.Length; ++j)
            {
                TSEGroup _SEGroup = new TSEGroup();
                _SEGroup.m_GroupName = _GroupDataArray[j].m_GroupName;
                _SEGroup.m_PlayMode = _GroupDataArray[j].m_PlayMode;
                _SEGroup.m_SENameList = _GroupDataArray[j].m_SENameList;
                _GroupDataList.Add(_SEGroup);
            }
            oNameList.Add(_SettingName);
            oGroupListList.Add(_GroupDataList);
        }
    }
	#endregion for TSEGroupData
	
	#region load SFX
    private int m_GroupIndex;
    private int m_NameIndex;
    protected IEnumerator LoadSFX()
    {
        for (int i = 0; i < m_CurSEGroupList.Count; ++i)
        {
            for (int j = 0; j < m_CurSEGroupList[i].m_SENameList.Count; ++j)
            {
                // The indices are set before each load so OnSELoaded adds the clip to the right
                // group. Yielding on the nested coroutine keeps the loads one at a time, which
                // this shared state needs.
                m_GroupIndex = i;
                m_NameIndex = j;
                yield return StartCoroutine(LoadFile(TAudioData.AUDIO_TYPE.SFX, m_CurSEGroupList[i].m_SENameList[j] + AUDIO_FILE_EXTENSION));
            }
        }
    }

	#endregion Load SFX	

	#region common load

    /// <summary>
    /// Called by OnSELoaded, when set, after the last name of the last group has loaded.
    /// </summary>
    private static System.Action m_OnFinishLoadSEGroup;

    protected void OnBGMLoaded(AudioClip iAudioClip)
    {
        if (iAudioClip == null)
        {
            return;
        }

        m_BGMAudioSource.clip = iAudioClip;
        // Starts silent so Update can ramp the volume up over FADE_TIME; loop makes the track
        // repeat.
        m_BGMAudioSource.volume = 0f;
        m_BGMAudioSource.loop = true;
        m_BGMAudioSource.Play();
        m_BGMState = eBGMState.FadeIn;
        m_ElapsedTime = 0.0f;
    }

    protected void OnSELoaded(AudioClip iAudioClip)
    {
        if (iAudioClip == null)
        {
            return;
        }

        // A failed load returns above without advancing the indices; LoadSFX sets them again
        // before the next load.
        m_CurSEGroupList[m_GroupIndex].m_AudioClipList.Add(iAudioClip);

        m_NameIndex++;
        if (m_NameIndex >= m_CurSEGroupList[m_GroupIndex].m_SENameList.Count)
        {
            m_NameIndex = 0;
            m_GroupIndex++;

            if (m_GroupIndex >= m_CurSEGroupList.Count && m_OnFinishLoadSEGroup != null)
            {
                m_OnFinishLoadSEGroup();
            }
        }
    }

    protected void OnVoiceLoaded(AudioClip iAudioClip, string iName)
    {
        if (iAudioClip == null)
        {
            return;
        }

        // Voices go through the SE path with one play, so they share SE volume, mute, the
        // per-frame name check and StopSound, keyed by the file name with its extension.
        AddAudioSourceAndPlay(iAudioClip, iName, 1);
    }

    #endregion

    protected IEnumerator LoadFile(TAudioData.AUDIO_TYPE iType, string iName, System.Action<float> iCallback = null)
    {
        string _Path = string.Empty;
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            _Path = TGlobal.s_DataPath + "/" + iType.ToString() + "/" + iName;
        }
        else
        {
            _Path = "file://" + TGlobal.s_DataPath + "/" + iType.ToString() + "/" + iName;
        }

        WWW _WWW = new WWW(_Path);

        yield return _WWW;

        // A load error is only logged; the clip is still requested, and the handlers ignore a null
        // clip.
        if (string.IsNullOrEmpty(_WWW.error))
        {
        }
        else
        {
            TDebug.Log(_WWW.error);
        }

        AudioClip _AC = null;
        if (iType == TAudioData.AUDIO_TYPE.BGM)
        {
            // The second argument asks Unity to stream the clip, used only for BGM; effects and
            // voices load whole.
            _AC = _WWW.GetAudioClip(false, true, AudioType.MPEG);
        }
        else
        {
            _AC = _WWW.GetAudioClip(false, false, AudioType.MPEG);
        }

        _WWW = null;

        if (iType == TAudioData.AUDIO_TYPE.BGM)
        {
            OnBGMLoaded(_AC);
        }
        else if (iType == TAudioData.AUDIO_TYPE.SFX)
        {
            OnSELoaded(_AC);
        }
        else
        {
            OnVoiceLoaded(_AC, iName);
        }

        // The callback receives the clip length in seconds, or 0 when no clip came back.
        if (iCallback != null)
        {
            if (_AC != null)
            {
                iCallback(_AC.length);
            }
            else
            {
                iCallback(0);
            }
        }
    }

    protected float LoadFileGetTime(TAudioData.AUDIO_TYPE iType, string iName)
    {
        string _Path = string.Empty;
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            _Path = TGlobal.s_DataPath + "/" + iType.ToString() + "/" + iName;
        }
        else
        {
            _Path = "file://" + TGlobal.s_DataPath + "/" + iType.ToString() + "/" + iName;
        }

        WWW _WWW = new WWW(_Path);

        // Polls isDone in a tight loop, so the caller waits within the same frame until the
        // request finishes.
        while (true)
        {
            if (_WWW.isDone == true)
            {
                break;
            }
        }

        if (string.IsNullOrEmpty(_WWW.error))
        {
            TDebug.Log("WWW load audio file " + _Path + " succeeded");
        }
        else
        {
            TDebug.Log(_WWW.error);
        }

        AudioClip _AC = null;
        if (iType == TAudioData.AUDIO_TYPE.BGM)
        {
            _AC = _WWW.GetAudioClip(false, true, AudioType.MPEG);
        }
        else
        {
            _AC = _WWW.GetAudioClip(false, false, AudioType.MPEG);
        }

        _WWW = null;

        // Unlike LoadFile, the handlers run only for a non-null clip, and the length is returned
        // directly.
        if (_AC != null)
        {
            if (iType == TAudioData.AUDIO_TYPE.BGM)
            {
                OnBGMLoaded(_AC);
            }
            else if (iType == TAudioData.AUDIO_TYPE.SFX)
            {
                OnSELoaded(_AC);
            }
            else
            {
                OnVoiceLoaded(_AC, iName);
            }

            return _AC.length;
        }

        return 0;
    }

}

/*
 * Keeps lists of audio and bundle records with their versions and stores them in a binary file
 * under TGlobal.s_DataPath. CreateFromFile builds an instance from that file, or an empty one when
 * the file is missing or unreadable. The Add methods insert or update records by name, and
 * SaveToFile writes them back in the layout the reader expects: an audio count, then type, name
 * and version per entry, followed by a bundle count and type, name, version and dependency per
 * entry.
 */
using UnityEngine;

using System.Collections.Generic;
using System.IO;

public class TSavedData : ScriptableObject
{	//save the latest data
	/// <summary>
	/// Both lists are created in the constructor, so a live instance never has them null.
	/// </summary>
	protected List<TAudioData>  m_AudioList;
	protected List<TBundleData> m_BundleList;
	
	public TSavedData()
	{
		m_AudioList  = new List<TAudioData>();
		m_BundleList = new List<TBundleData>();
	}
	
	~TSavedData()
	{
		m_AudioList.Clear();
		m_AudioList = null;
		
		m_BundleList.Clear();
		m_BundleList = null;
	}
	
	public static TSavedData CreateFromFile(string iFilename)
	{
		TSavedData _Result = ScriptableObject.CreateInstance<TSavedData>();
		
		FileStream _Strm = null;
		BinaryReader _Reader = null;
		
		string _Fullpath = TGlobal.s_DataPath + "/" + iFilename;
		//arrange the specific path
        if( File.Exists(_Fullpath) )
        {
			try
			{
				TDebug.Log(_Fullpath + " found");
				
				// The file is opened only when it exists; a missing file gives an empty result and
				// a warning.
				_Strm   = new FileStream(_Fullpath, FileMode.Open);
				_Reader = new BinaryReader(_Strm);
				
				//read audio data
				int _AudioCount = _Reader.ReadInt32();
				TDebug.Log(_AudioCount + " audio files");
				
				// m_IsNeedDL is not in the file, so loaded audio entries keep the default false.
				for(int _Inc = 0; _Inc < _AudioCount; ++_Inc)
				{
					TAudioData _AudioData = ScriptableObject.CreateInstance<TAudioData>();
						
					_AudioData.m_Type = (TAudioData.AUDIO_TYPE)_Reader.ReadInt32();
					_AudioData.m_Name = _Reader.ReadString();
					_AudioData.m_Version = _Reader.ReadString();
					
					_Result.m_AudioList.Add(_AudioData);
				}
				
				//read bundle data
				int _BundleCount = _Reader.ReadInt32();
				TDebug.Log(_BundleCount + " bundle files");

				for(int _Inc = 0; _Inc < _BundleCount; ++_Inc)
				{
					TBundleData _BundleData = ScriptableObject.CreateInstance<TBundleData>();
						
					_BundleData.m_Type = (TBundleData.BUNDLE_TYPE)_Reader.ReadInt32();
					_BundleData.m_Name = _Reader.ReadString();
					_BundleData.m_Version = _Reader.ReadString();
					_BundleData.m_DependOn = _Reader.ReadString();
					// Loaded bundles start with m_IsLoaded false, since the file holds no load
					// state.
					_BundleData.m_IsLoaded = false;
					
					_Result.m_BundleList.Add(_BundleData);
				}
				
				_Reader.Close();
				_Strm.Close();
			}
			catch //delete the corrupted files
			{
				//close the reader and file stream
				if(_Reader != null)
				{
					_Reader.Close();
				}
				
				if(_Strm != null)
				{
					_Strm.Close();
				}
				
				//delete the saved data file
				File.Delete(_Fullpath);
				
				// Any read error, such as a truncated file, ends here. The file was deleted just
				// above, and an empty instance replaces whatever was partly read, so the next save
				// writes a complete file.
				_Result = new TSavedData();
				
				TDebug.Error("exception reading saved data");
			}
        }
		else
		{
			TDebug.Warning(_Fullpath + " not exist");
		}
		
		return _Result;
	}
	
	public void SaveToFile(string iFilename)
	{
		FileStream _Strm = null;
		BinaryWriter _Writer = null;
		
		try
		{
			// FileMode.Create truncates an existing file, so each save replaces the whole record
			// set.
			_Strm   = new FileStream(TGlobal.s_DataPath + "/" + iFilename, FileMode.Create);
			_Writer = new BinaryWriter(_Strm);
			
			//save audio data
			_Writer.Write(m_AudioList.Count);
			
			for(int _Inc = 0; _Inc < m_AudioList.Count; ++_Inc)
			{
				// Field order here must match the read order in CreateFromFile; the strings are
				// written length-prefixed and read back by ReadString.
				_Writer.Write((int)m_AudioList[_Inc].m_Type);
				_Writer.Write(m_AudioList[_Inc].m_Name);
				_Writer.Write(m_AudioList[_Inc].m_Version);
                TDebug.Log("save " + m_AudioList[_Inc].m_Type + "," + m_AudioList[_Inc].m_Name + "," + m_AudioList[_Inc].m_Version);
			}
			
			//save bundle data
			_Writer.Write(m_BundleList.Count);
			
			for(int _Inc = 0; _Inc < m_BundleList.Count; ++_Inc)
			{
				_Writer.Write((int)m_BundleList[_Inc].m_Type);
				_Writer.Write(m_BundleList[_Inc].m_Name);
				_Writer.Write(m_BundleList[_Inc].m_Version);
				_Writer.Write(m_BundleList[_Inc].m_DependOn);	
                TDebug.Log("save " + m_BundleList[_Inc].m_Type + "," + m_BundleList[_Inc].m_Name + "," + m_BundleList[_Inc].m_Version + "," + m_BundleList[_Inc].m_DependOn);				
			}
			
			_Writer.Close();
			_Strm.Close();
		}
		catch //whatever error, stop the stream and binary
		{
			// Write errors are not rethrown, so the caller gets no signal beyond the log.
			if(_Writer != null)
			{
				_Writer.Close();
			}
			
			if(_Strm != null)
			{
				_Strm.Close();
			}
			
			TDebug.Error("exception writing saved data");
		}
	}
	
	public TAudioData GetAudioData(string iName)
	{
		// Linear search by exact name; the first match wins, and a missing name returns null.
		for(int _Inc = 0; _Inc < this.m_AudioList.Count; ++_Inc)
		{
			if(this.m_AudioList[_Inc].m_Name == iName)
			{
				return this.m_AudioList[_Inc];
			}
		}
		
		return null;
	}
	
	public void AddAudioData(TAudioData.AUDIO_TYPE iType, string iName, string iVersion)
	{
		//first, find the duplicate name
		for(int _Inc = 0; _Inc < this.m_AudioList.Count; ++_Inc)
		{
			// Names act as keys: a known name only has its version replaced and keeps its original
			// type, so each name is listed once when added through here.
			if(this.m_AudioList[_Inc].m_Name == iName)
			{
				this.m_AudioList[_Inc].m_Version = iVersion;
				return;
			}
		}
		
		//if not found, create & assign
		TAudioData _AudioData = ScriptableObject.CreateInstance<TAudioData>();
			
		_AudioData.m_Type = iType;
		_AudioData.m_Name = iName;
		_AudioData.m_Version = iVersion;
		_AudioData.m_IsNeedDL = false;
		
		//add into the list
		this.m_AudioList.Add(_AudioData);
	}
	
	public TBundleData GetBundleData(string iName)
	{
		for(int _Inc = 0; _Inc < this.m_BundleList.Count; ++_Inc)
		{
			if(this.m_BundleList[_Inc].m_Name == iName)
			{
				return this.m_BundleList[_Inc];
			}
		}
		
		return null;
	}
	
	public void AddBundleData(TBundleData.BUNDLE_TYPE iType, string iName, string iVersion, string iDependOn)
	{
		for(int _Inc = 0; _Inc < this.m_BundleList.Count; ++_Inc)
		{
			// Same rule as for audio: a known name only takes the new version, while its type and
			// dependency stay as first recorded.
			if(this.m_BundleList[_Inc].m_Name == iName)
			{
				this.m_BundleList[_Inc].m_Version = iVersion;
				return;
			}
		}
		
		//if not found, create & assign
		TBundleData _BundleData = ScriptableObject.CreateInstance<TBundleData>();
		
		_BundleData.m_Type = iType;
		_BundleData.m_Name = iName;
		_BundleData.m_Version = iVersion;
		_BundleData.m_DependOn = iDependOn;
		_BundleData.m_IsLoaded = false;
		_BundleData.m_IsNeedDL = false;
		
		//add into the list
		this.m_BundleList.Add(_BundleData);
	}
}

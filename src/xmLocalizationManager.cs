/*
 * Loads one language's text table from Resources into a dictionary keyed by text id and serves
 * lookups to UI labels. The first instance becomes the static singleton and loads the table for
 * languagetype in Awake; later instances destroy their game object. Lookups of unknown ids log a
 * message and return empty values.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public struct LocalData
{
	public string name;
	public string des;
	public LocalData(string mname,string mdes)
	{
		name = mname;
		des = mdes;
	}
}

public class xmLocalizationManager : MonoBehaviour 
{
	public enum LanguageType
	{
		English,
		German,
		French,
		Italian,
		Japanese,
		Chinese,
		Korean
	}

	public Dictionary<string,LocalData> _DataBase = new Dictionary<string,LocalData>();

	public static xmLocalizationManager instance ; 
	
	protected TextAsset m_asset;

	public LanguageType languagetype = LanguageType.Chinese;

	void Awake()
	{
		if(instance == null)
		{
			instance = this;
			GetTextData();
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void GetTextData()
	{
		string languagePostfix  = string.Empty;
		string asset = string.Empty;
		if (GetLanguageFilePostfix(languagetype, out languagePostfix))
		{
			// The default Chinese setting yields the resource path Texts/Local_chi.
			asset = "Local_" + languagePostfix;             
			GetAllLocalDataByName(asset);
		}
	}

	public void GetAllLocalDataByName(string assetName)
	{
		const string filepath = "Texts/";
		string path = filepath + assetName;
		
		string tline = string.Empty;
		// The loaded asset is reused when it already has the requested name, so only a missing or
		// different asset is loaded.
		if (m_asset == null || !m_asset.name.Equals(assetName))
		{
			m_asset = Resources.Load(path) as TextAsset;
		}		
		
		if (m_asset == null)
		{
			Debug.Log("Can't find asset" + assetName);
			return;
		}
		StringReader sr = new StringReader(m_asset.text);    
		while ((tline = sr.ReadLine()) != null)
		{
			// Only lines containing the character 0 are parsed; for example, menu_01;Start gives
			// key menu_01 and name Start, with des left empty.
			if(tline.Contains("0")){
				string[] split = tline.Split(';');
				string key = split[0];
				LocalData data = new LocalData(split[1],string.Empty);
				// Dictionary.Add throws on a key already present, and a parsed line without a
				// semicolon has no split[1] and throws.
				_DataBase.Add(key,data);
			}
		}		
		sr.Dispose();
	}

	public LocalData GetTextById(string id)
	{
		if(_DataBase.ContainsKey(id))
		{
			return _DataBase[id];
		}
		else
		{
			Debug.Log("can't get the content by the key:" + id);
			return new LocalData(string.Empty,string.Empty);
		}
	}

	public string GetTextNameById(string id)
	{
		if(_DataBase.ContainsKey(id))
		{
			return _DataBase[id].name;
		}
		else
		{
			Debug.Log("can't get the content by the key:" + id);
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Maps each language to its three-letter file suffix; a value outside the enum returns false,
	/// so GetTextData loads nothing.
	/// </summary>
	static bool GetLanguageFilePostfix(LanguageType inLanguage, out string outlanguagePostfix)
	{
		switch (inLanguage)
		{
		case LanguageType.English:
			outlanguagePostfix = "eng";
			return true;
		case LanguageType.German:
			outlanguagePostfix = "ger";
			return true;
		case LanguageType.French:
			outlanguagePostfix = "fre";
			return true;
		case LanguageType.Italian:
			outlanguagePostfix = "ita";
			return true;
		case LanguageType.Japanese:
			outlanguagePostfix = "jpn";
			return true;
		case LanguageType.Chinese:
			outlanguagePostfix = "chi";
			return true;
		case LanguageType.Korean:
			outlanguagePostfix = "kor";
			return true;                
		default:
			outlanguagePostfix = "eng";
			return false;            
		}        
	}
}

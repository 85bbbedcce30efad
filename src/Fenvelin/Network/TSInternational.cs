/*
 * Lazily created singleton for localized strings. Construction parses SERVERROOT/lang/en.xml as
 * the default table, LoadLanguage swaps in another table, and GetString reads from it, turning
 * literal "\n" sequences into newlines.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace Fenvelin.Network {
	public class TSInternational { 

		Dictionary<string, string> langs;
		Dictionary<string, string> defLang;

		private TSInternational() {
			defLang = TSXmlParser.ParseLanguage(TSConfig.SERVERROOT + "/lang/en.xml");
		}

		private static TSInternational instance = null;
		private static readonly object syncRoot = new object(); //to make singleton thread safely

		/**
		  * Global access point
		  **/
		public static TSInternational Instance {
			get {
				// Double-checked locking: the second null check under syncRoot keeps two racing
				// first calls from building two instances.
				if (instance == null) {
					lock (syncRoot) {
						if (instance == null) 
							instance = new TSInternational();
					}
				}
				return instance;
			}
		}

		public bool LoadLanguage(string localeId, string langId) {
			Dictionary<string, string> lang = null;
            
            // File names are lowercased, so ("US", "EN") tries en.xml first, then en_us.xml.
            string fileFullPath = TSConfig.SERVERROOT + "/lang/" + (langId + ".xml").ToLower();
			if (File.Exists(fileFullPath)) {
				TSDebug.Info2("[LoadLanguage] Load " + TSConfig.SERVERROOT + "/lang/" + (langId + ".xml").ToLower());
				lang = TSXmlParser.ParseLanguage(fileFullPath);
			}
			else if (File.Exists(TSConfig.SERVERROOT + "/lang/" + (langId + "_" + localeId + ".xml").ToLower())) {
				TSDebug.Info2("[LoadLanguage] Load " + TSConfig.SERVERROOT + "/lang/" + (langId + "_" + localeId + ".xml").ToLower());
				lang = TSXmlParser.ParseLanguage(TSConfig.SERVERROOT + "/lang/" + (langId + "_" + localeId + ".xml").ToLower());
			}
			if (lang != null) {
				if (langs != null) {
					langs.Clear();
					langs = null;
				}
				langs = lang;
				lang = null;
				return true;
			}
			// If neither file is found, the current table stays in place.
			return false;
		}


		public string GetString(string name) {
			// Defaults are used only while no language is loaded. Once one is loaded, a missing
			// key logs an error and yields an empty string instead of the English text.
			if (langs == null) {
				try {
					return defLang[name].Replace("\\n", "\n");
				} catch (Exception e) {
					TSDebug.Err("[GetString] " + e.Message);
					return string.Empty;
				}
			}
			try {
				return langs[name].Replace("\\n", "\n");
			} catch(Exception e) {
				TSDebug.Err("[GetString] " + e.Message);
				return string.Empty;
			}
		}
	}
}

/*
 * Base for MongoDB documents, holding the ObjectId _id; ToDictionary uses reflection to log each
 * public property's name and value at debug level 2.
 */
using UnityEngine; 
using System.Collections.Generic; 
using MongoDB.Bson;
using System.Reflection;

namespace Fenvelin.Network {
	public class TSDocumentBase {
		public TSDocumentBase() {
		}
        
		public ObjectId _id {
			get;
			set;
		}
		
		public Dictionary<string, TSValue> ToDictionary() {
			Dictionary<string, TSValue> ndb = new Dictionary<string, TSValue>();
			PropertyInfo[] pinfos = GetType().GetProperties();
			foreach(PropertyInfo pinfo in pinfos) {
				TSDebug.Info2("[TSDocumentBase] " + pinfo.Name + "=" + pinfo.GetValue(this, null)); 
			}
			
			return ndb;
		}
	}
}

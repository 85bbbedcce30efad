/*
 * Resolves a game-specific parameter type by name and builds the generic XML loader type for a
 * list of it, logging each step at level 2. TSGameParameterItem is a separate string-to-string
 * value bag.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using System.Linq.Expressions;


namespace Fenvelin.Network {
	public class TSGameParameter {
		string name = string.Empty;
		private List<TSParameterBase> Items;
		
		/// <summary>
		/// Builds the type TSXmlSaveLoad&lt;List&lt;T&gt;&gt; for Fenvelin.Network.GAMENAME.n by
		/// reflection and looks up its LoadXml method.
		/// </summary>
		public TSGameParameter(string n) {
			name = n;
			TSDebug.Info2("" + "Fenvelin.Network." + TSConfig.GAMENAME + "." + n);
			Assembly assy = TSConfig.GetAssembly();
			// GetType returns null for an unknown name, and MakeGenericType then throws on the
			// null type argument.
			Type type = assy.GetType("Fenvelin.Network." + TSConfig.GAMENAME + "." + n);
			Type tgenric = typeof(TSXmlSaveLoad<>);
			Type lgenric = typeof(List<>);
			Type[] targs = {type};
			Type lresult = lgenric.MakeGenericType(targs);
			Type result = tgenric.MakeGenericType(new Type[]{lresult});

			TSDebug.Info2("[TSConfig] Parameter type=" + lresult);
			TSDebug.Info2("[TSConfig] Parameter type=" + result);
			
			MethodInfo methodInfo = result.GetMethod("LoadXml");
			// If the closed type has no public LoadXml, methodInfo is null and this line throws.
			TSDebug.Info2("[TSConfig] Method Info=" + methodInfo.Name);

			TSDebug.Info2("[TSConfig] " + TSConfig.SERVERROOT + "xml/" + n + ".xml");
		}
		
		public string GetName() { return name; }

		public List<TSParameterBase> Get() { return Items;}
	};
	
		
	public class TSGameParameterItem {
		Dictionary<string, string> strValues;
		
		public TSGameParameterItem() {
			strValues = new Dictionary<string, string>();
		}
		
		/// <summary>
		/// Dictionary.Add throws on a duplicate name, and GetValue throws KeyNotFoundException for
		/// an unknown one.
		/// </summary>
		protected internal void Add(string name, string value) {
			strValues.Add(name, value);
		}
		
		public int GetCount() { return strValues.Count; }
		public string GetValue(string name) { return strValues[name]; }
			
	};
}

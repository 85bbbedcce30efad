/*
 * Two actions answer a peer's request for an asset. One reads the asset's .tar.gz archive and
 * sends its bytes back; the other reads the asset's .md5 text and sends it back. Both take the
 * package from string slot 0 and the asset name from slot 1. They build the file path under the
 * server root's assets folder and reply with a result action. If anything throws, the reply
 * carries a placeholder payload instead.
 */
namespace Fenvelin.Network.SysAction
{
	public class CSend_GetAssetInternal : TSActionBase
	{
		public CSend_GetAssetInternal() : base() {}

		/// <summary>
		/// The order of these two calls matters, because run reads slot 0 as the package and slot 1
		/// as the asset name.
		/// </summary>
		public CSend_GetAssetInternal(string assetPackage, string assetName) : base() 
		{
			AddString (assetPackage);
			AddString (assetName);
		}

		public override void run (TSClient session) 
		{
			string package = GetString (0);
			string assetname = GetString (1);

			try {
				// The whole archive is read into memory and sent in one action. The trailing 1
				// marks success.
				byte[] fileArray = System.IO.File.ReadAllBytes (AssetPath (package, assetname, ".tar.gz"));

				session.SendAction (new SSend_AssetInternal(package, assetname, fileArray, 1)	);
			}catch (System.Exception e){
				TSDebug.Err ("[CSend_GetAssetInternal] " + e.Message);
				TSDebug.Err (e.StackTrace);

				// The failure reply uses a one-byte array and flag 0, so the receiver can tell it
				// apart from a real archive.
				session.SendAction (new SSend_AssetInternal(package, assetname, new byte[1], 0));
			}
		}

		/// <summary>
		/// The base directory is given exactly one trailing separator before the prefix check, so a
		/// sibling such as "assets2" cannot pass as inside "assets". A package like "../x" resolves
		/// above the base, fails the check and throws. The caller's catch turns that into a failure
		/// reply.
		/// </summary>
		private static string AssetPath (string package, string assetname, string extension)
		{
			string baseDir = System.IO.Path.GetFullPath (TSConfig.SERVERROOT + "/assets/");
			baseDir = baseDir.TrimEnd (System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
			string full = System.IO.Path.GetFullPath (baseDir + package + "/" + assetname + extension);
			if (!full.StartsWith (baseDir, System.StringComparison.Ordinal))
				throw new System.UnauthorizedAccessException ("Asset path outside assets folder: " + package + "/" + assetname);
			return full;
		}
	}

	public class CSend_GetAssetMD5Internal : TSActionBase
	{
		public CSend_GetAssetMD5Internal() : base() {}

		public CSend_GetAssetMD5Internal(string packageName, string assetName) : base() 
		{
			AddString (packageName);
			AddString (assetName);
		}
		
		public override void run (TSClient session) 
		{
			string package = GetString (0);
			string assetname = GetString (1);
			
			try {
				// Trim removes the newline or spaces around the stored hash text.
				string md5string = System.IO.File.ReadAllText(AssetPath (package, assetname, ".md5")).Trim();
				
				session.SendAction (new SSend_AssetMD5ResultInternal(package, assetname, md5string));
			}catch (System.Exception){
				TSDebug.Warning ("[CSend_GetAssetMD5Internal] No MD5 found for: " + package + "." + assetname);
				// An empty hash string is the reply for a missing or unreadable .md5 file.
				session.SendAction (new SSend_AssetMD5ResultInternal(package, assetname, string.Empty));
			}
		}

		private static string AssetPath (string package, string assetname, string extension)
		{
			string baseDir = System.IO.Path.GetFullPath (TSConfig.SERVERROOT + "/assets/");
			baseDir = baseDir.TrimEnd (System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
			string full = System.IO.Path.GetFullPath (baseDir + package + "/" + assetname + extension);
			if (!full.StartsWith (baseDir, System.StringComparison.Ordinal))
				throw new System.UnauthorizedAccessException ("Asset path outside assets folder: " + package + "/" + assetname);
			return full;
		}
	}
}

/*
 * Holds one shared, settable path string that starts empty.
 */
using UnityEngine;

namespace Fenvelin.Network
{
public static class XmlSaveLoadSet{

	public static string mPath = string.Empty;

}
}

using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

/// <summary>
/// 型態轉換工具
/// </summary>
public static class TTypeChange
{
	/// <summary>
	/// Long 轉為 2個 Int
	/// </summary>
	/// <returns>The int.</returns>
	/// <param name="Value">Value.</param>
	public static int[] LongToInt(long Value)
	{
		// Splits into [low, high] 32-bit halves. IntToLong expects this same order.
		int[] i_Int = new int[2];
		// Bit 31 of the low half becomes the int's sign, so the low half can be negative. Example:
		// 0x1_FFFFFFFF gives [-1, 1].
		i_Int[0] = (int)(Value & 0xFFFFFFFF);
		// The arithmetic shift keeps the sign, so a negative long gives a negative high half.
		// Example: -1 gives [-1, -1].
		i_Int[1] = (int)((Value >> 32)); //於位數最高的bit 會于最高位的bit相同
		
		return i_Int;
	}
	
	/// <summary>
	/// 2個 Int 轉為 1個 Long
	/// </summary>
	/// <returns>The long.</returns>
	/// <param name="Value">Value.</param>
	public static long IntToLong(int[] Value)
	{
		// A null array throws here. Fewer than two entries returns 0, which can't be told apart
		// from a real zero.
		if (Value.Length < 2)
		{
			return 0;
		}
		
		long iHight = (long)Value[1];
		long iLow = (long)Value[0];
		// Adding a negative low half subtracts 2^32, so the high half is raised by one to cancel
		// it. Example: [-1, 1] gives (2 << 32) - 1 = 0x1_FFFFFFFF.
		if (iLow < 0)
		{
			//尚未于程式內做兩的補數的轉換 得進一位才可是當的與int的部分做相加
			iHight++;
		}
		
		long iResult = iHight << 32;
		iResult += iLow;

		return iResult;
	}
	
	/// <summary>
	/// Bit4s to byte.
	/// </summary>
	/// <returns>The byte.</returns>
	/// <param name="iValue">I value.</param>
	/// <param name="Kind">0:為大位 1:為小位.</param>
	public static byte Bit4ToByte(byte iValue, byte Kind)
	{
		// Kind 1 keeps the low nibble, and any other value keeps the high nibble. Example: 0xAB
		// gives 0x0B for 1 and 0x0A otherwise.
		if (Kind == 1)
		{
			// The shift happens in int, and the byte cast drops the old high nibble before
			// shifting back.
			byte iByteTemp = (byte)(iValue << 4);
			return (byte) (iByteTemp >> 4);
		}
		else
		{
			return (byte)(iValue >> 4);
		}
	}

	/// <summary>
	/// 結構體轉為指標
	/// </summary>
	/// <returns><c>true</c>, if to bytes was structed, <c>false</c> otherwise.</returns>
	/// <param name="Value">Value.</param>
	/// <param name="iByteAy">I byte ay.</param>
	/// <typeparam name="T">泛型類別.</typeparam>
	public static bool StructToBytes<T>(T Value, ref byte[] iByteAy)
	{
		return StructToBytes<T>(Value,ref iByteAy, 0);	
	}

	/// <summary>
	/// 結構體轉為指標
	/// </summary>
	/// <returns><c>true</c>, if struct to bytes was structed, <c>false</c> otherwise.</returns>
	/// <param name="Value">Value.</param>
	/// <param name="iByteAy">I byte ay.</param>
	/// <param name="iStartIndex">I start index.</param>
	/// <typeparam name="T">泛型類別.</typeparam>
	public static bool StructToBytes<T>(T Value,ref byte[] iByteAy,int iStartIndex)
	{
		Type T2 = typeof(T);
		int Size = Marshal.SizeOf(T2); 
		IntPtr Buff = Marshal.AllocHGlobal(Size);
		try 
		{
			Marshal.StructureToPtr(Value, Buff, false); 
			// Returns true or throws, never false. A buffer shorter than iStartIndex +
			// Marshal.SizeOf(T) makes Marshal.Copy throw. iByteAy is written in place and never
			// replaced.
			Marshal.Copy(Buff, iByteAy, iStartIndex, Size);
			return true;
		}
		finally 
		{
			// The unmanaged buffer is freed even when marshalling or copying throws.
			Marshal.FreeHGlobal(Buff); 
		} 
	}

	/// <summary>
	/// 結構體轉bytes
	/// </summary>
	/// <returns>The to bytes.</returns>
	/// <param name="iStructObj">I struct object.</param>
	public static byte[] StructToBytes(object iStructObj)
	{
		int iSize = Marshal.SizeOf(iStructObj);
		IntPtr iBuff = Marshal.AllocHGlobal(iSize);
		
		try 
		{
			Marshal.StructureToPtr(iStructObj, iBuff, false); 
			// The result is sized exactly to the marshalled size of the object's runtime type.
			byte[] iByteAy = new byte[iSize];
			Marshal.Copy(iBuff, iByteAy, 0, iSize);
			return iByteAy;
		}
		finally 
		{
			Marshal.FreeHGlobal(iBuff); 
		} 
	}

	/// <summary>
	/// 複製結構體至指標
	/// </summary>
	/// <returns><c>true</c>, if struct to bytes was copyed, <c>false</c> otherwise.</returns>
	/// <param name="iStructObj">I struct object.</param>
	/// <param name="iByteAy">I byte ay.</param>
	public static bool CopyStructToBytes(object iStructObj,ref byte[] iByteAy)
	{
		return CopyStructToBytes(iStructObj,ref iByteAy, 0);		
	}

	/// <summary>
	/// 複製結構體至指標
	/// </summary>
	/// <returns><c>true</c>, if struct to bytes was copyed, <c>false</c> otherwise.</returns>
	/// <param name="iStructObj">結構體物件.</param>
	/// <param name="iByteAy">指標物件.</param>
	/// <param name="iStartIndex">指標開頭位置.</param>
	public static bool CopyStructToBytes(object iStructObj,ref byte[] iByteAy,int iStartIndex)
	{
		// Unlike StructToBytes, a null object or a short buffer returns false rather than
		// throwing.
		if (iStructObj == null)
		{
			return false;
		}
		
		int iStructSize = iStructObj.GetType().SizeOf();
		
		// There must be room for the whole struct starting at iStartIndex.
		if(iByteAy.Length < (iStartIndex + iStructSize))
		{
			return false;
		}
		
		IntPtr iBuff = Marshal.AllocHGlobal(iStructSize);
		
		try 
		{
			Marshal.StructureToPtr(iStructObj, iBuff, false); 
			Marshal.Copy(iBuff, iByteAy, iStartIndex, iStructSize);
			return true;
		}
		finally 
		{
			Marshal.FreeHGlobal(iBuff); 
		} 
	}

	/// <summary>
	/// 指標轉結構體
	/// </summary>
	/// <returns>The to struct.</returns>
	/// <param name="iByteAy">I byte ay.</param>
	/// <typeparam name="T">泛型類別.</typeparam>
	public static T BytesToStruct<T>(byte[] iByteAy)
	{
		return BytesToStruct<T>(iByteAy,0);
	}
	
	/// <summary>
	/// 指標轉結構體
	/// </summary>
	/// <returns>The to struct.</returns>
	/// <param name="iByteAy">I byte ay.</param>
	/// <param name="iStartIndex">I start index.</param>
	/// <typeparam name="T">泛型類別.</typeparam>
	public static T BytesToStruct<T>(byte[] iByteAy,int iStartIndex)
	{
		Type Temp = typeof(T);
		int Size = Marshal.SizeOf(Temp);
		IntPtr Buff = Marshal.AllocHGlobal(Size);
		try 
		{
			// Reads Marshal.SizeOf(T) bytes from iStartIndex. A shorter array makes Marshal.Copy
			// throw.
			Marshal.Copy(iByteAy, iStartIndex, Buff, Size); 
			return (T)Marshal.PtrToStructure(Buff, Temp); 
		}
		finally 
		{
			Marshal.FreeHGlobal(Buff); 
		} 
	}

	/// <summary>
	/// UTF8轉以byte為單位字串
	/// </summary>
	/// <returns>The byte array to UTF8string.</returns>
	/// <param name="iByteAy">I byte ay.</param>
	public static string UTF8ByteArrayToString(byte[] iByteAy)
	{
		// Invalid byte sequences decode to U+FFFD rather than throwing.
		UTF8Encoding iUTF8_Code = new UTF8Encoding();
		return iUTF8_Code.GetString(iByteAy, 0, iByteAy.Length);
	}

	/// <summary>
	/// Utf8字串轉為按byte的陣列
	/// </summary>
	/// <returns>The to UTF array.</returns>
	/// <param name="iString">i_string.</param>
	public static byte[] StringToUTF8ByteArray(string iString)
	{
		UTF8Encoding iUTF8_Code = new UTF8Encoding();
		// No byte order mark is added to the bytes. A null string throws.
		return iUTF8_Code.GetBytes(iString);
	}

	/// <summary>
	/// Datas to xml.
	/// </summary>
	/// <returns>The to xml.</returns>
	/// <param name="iData">資料.</param>
	/// <param name="iTypeAy">類型.</param>
	/// <param name="iEnCode">加密種子.</param>
	/// <typeparam name="T">泛型類別.</typeparam>
	public static string DataToXml<T>(object iData,byte iEnCode,params Type[] iTypeAy)
	{
		string iXmlString = null;

		MemoryStream mStream = new MemoryStream();
		// iTypeAy lists extra types the serializer must know, such as subclasses stored in fields
		// of a base type. The same list is needed to read the data back.
		XmlSerializer iSerializer = new XmlSerializer(typeof(T), iTypeAy);
		// With Encoding.UTF8 the writer puts a byte order mark at the start of the output.
		XmlTextWriter iWriter = new XmlTextWriter(mStream, Encoding.UTF8);
		iWriter.Formatting = Formatting.Indented;
		iSerializer.Serialize(iWriter, iData);
		mStream = (MemoryStream)iWriter.BaseStream;

		// A key of 0 leaves the bytes as they are. Any other key XORs every byte, and applying the
		// same key again restores them.
		if (iEnCode == 0)
		{
			iXmlString = UTF8ByteArrayToString(mStream.ToArray());
		}
		else
		{
			byte[] iByteAy = mStream.ToArray ();
			int iLength = iByteAy.Length;
			for (int index = 0; index < iLength; index ++)
			{
				iByteAy[index] = (byte)(iByteAy[index] ^ iEnCode);
			}

			iXmlString = UTF8ByteArrayToString(iByteAy);
		}

		return iXmlString;
	}
	
	/// <summary>
	/// Datas the xml.
	/// </summary>
	/// <returns>The xml.</returns>
	/// <param name="iData">確保及型態.</param>
	/// <param name="iTypeAy">類型陣列.</param>
	/// <typeparam name="T">泛型類別.</typeparam>
	public static string DataToXml<T>(object iData,params Type[] iTypeAy)
	{
		return DataToXml<T>(iData,0,iTypeAy);
	}

	/// <summary>
	/// Xmls to data.
	/// </summary>
	/// <returns>The to data.</returns>
	/// <param name="iXmlString">I xml string.</param>
	/// <param name="iEnCode">數字加密.</param>
	/// <param name="iTypeAy">I type ay.</param>
	/// <typeparam name="T">泛型類別.</typeparam>
	public static T XmlToData<T>(string iXmlString,byte iEnCode,params Type[] iTypeAy)
	{
		// iEnCode and iTypeAy must match the ones given to DataToXml for the same data.
		XmlSerializer iSerializer = new XmlSerializer(typeof(T), iTypeAy);

		MemoryStream mStream = null;
		if (iEnCode == 0)
		{
			mStream = new MemoryStream (StringToUTF8ByteArray(iXmlString));
		}
		else
		{
			byte[] iByteAy = StringToUTF8ByteArray(iXmlString);
			int iLength = iByteAy.Length;
			for (int index = 0; index < iLength; index ++)
			{
				iByteAy[index] = (byte)(iByteAy[index] ^ iEnCode);
			}
			
			mStream = new MemoryStream(iByteAy);
		}
		
		XmlReaderSettings iSettings = new XmlReaderSettings();
		// With no resolver, external DTDs and entities named in the input are never fetched.
		iSettings.XmlResolver = null;
		
		return (T)iSerializer.Deserialize(XmlReader.Create(mStream, iSettings));
	}

	/// <summary>
	/// Xmls the data.
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="iXmlString">I xml string.</param>
	/// <param name="iTypeAy">I type ay.</param>
	/// <typeparam name="T">泛型類別.</typeparam>
	public static T XmlToData<T>(string iXmlString,params Type[] iTypeAy)
	{
		return XmlToData<T>(iXmlString,0,iTypeAy);
	}
}

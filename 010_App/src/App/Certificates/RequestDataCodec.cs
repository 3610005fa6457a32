/*
 * Reads single fields out of SSH channel packets and builds typed field values for writing.
 * ReadRequestValue reads the packet type byte. For channel requests it then reads the channel id,
 * request type and reply flag, and resolves the field name to a format list from the static
 * FieldFormats table. It reads each listed type in turn and keeps the last value.
 * WriteRequestValue appends one typed value after optional prefix bytes, and EncodeBytes and
 * DecodeBytes convert raw bytes to and from text with the same ByteSegments mode.
 */
using System;

namespace App.Certificates {
    
/**
 * Reads and writes fields of channel open and channel request packets.
 */

internal sealed class RequestDataCodec : SystemConstants {
	/// <summary>maps request type and field name to the list of field types
    /// that precede and include the field</summary>
	private static System.Collections.Hashtable FieldFormats;

	/// <summary>
	/// Each key is the request type and field name in lower case. Each format lists every field
	/// from the start of the request data up to the wanted one, so reading steps over the earlier
	/// fields. For example pty-req:terminalheightrows maps to %s,i,i: skip the terminal type
	/// string, skip the width int, return the height int.
	/// </summary>
	static RequestDataCodec () {
		FieldFormats = new System.Collections.Hashtable();
		ThreadWaiter.SetValue (FieldFormats, "pty-req:terminaltype", "%s");
		ThreadWaiter.SetValue(FieldFormats, "pty-req:terminalwidthcharacters", "%s,i");
		ThreadWaiter.SetValue(FieldFormats, "pty-req:terminalheightrows", "%s,i,i");
		ThreadWaiter.SetValue(FieldFormats, "pty-req:terminalwidthpixels", "%s,i,i,i");
		ThreadWaiter.SetValue(FieldFormats, "pty-req:terminalheightpixels", "%s,i,i,i,i");
		ThreadWaiter.SetValue(FieldFormats, "pty-req:terminalmodes", "%s,i,i,i,i,s");
		ThreadWaiter.SetValue(FieldFormats, "x11-req:singleconnection", "%f");
		ThreadWaiter.SetValue(FieldFormats, "x11-req:x11authprotocol", "%f,s");
		ThreadWaiter.SetValue(FieldFormats, "x11-req:x11authcookie", "%f,s,s");
		ThreadWaiter.SetValue(FieldFormats, "x11-req:x11screennumber", "%f,s,s,i");
		ThreadWaiter.SetValue(FieldFormats, "env:variablename", "%s");
		ThreadWaiter.SetValue(FieldFormats, "env:variablevalue", "%s,s");
		ThreadWaiter.SetValue(FieldFormats, "exec:command", "%s");
		ThreadWaiter.SetValue(FieldFormats, "exit-status:status", "%i");
		ThreadWaiter.SetValue(FieldFormats, "exit-signal:signalname", "%s");
		ThreadWaiter.SetValue(FieldFormats, "exit-signal:coredumped", "%s,f");
		ThreadWaiter.SetValue(FieldFormats, "exit-signal:errormessage", "%s,f,s");
		ThreadWaiter.SetValue(FieldFormats, "exit-signal:language", "%s,f,s,s");
		ThreadWaiter.SetValue(FieldFormats, "subsystem:subsystem", "%s");
		ThreadWaiter.SetValue(FieldFormats, "xon-xoff:clientcando", "%f");
		ThreadWaiter.SetValue(FieldFormats, "signal:signalname", "%s");
	}
	
	/**
	* Reads a field of the packet. A field name that starts with % is a list of
	* field types; any other name is looked up in the FieldFormats dictionary
	* together with the request type.
	* 
	* returns the value of the last field read
	*/	
	public static byte[] ReadRequestValue (byte[] data, String fieldName) {	
		ByteBuffer buffer = new ByteBuffer(data);
		String format = fieldName;
		byte packetType = buffer.ReadByte(); // first byte is the packet type
		
		// sshCommand answers with the raw type byte alone, for any packet type, before anything
		// else is parsed.
		if (ByteSegments.EqualsIgnoreCase(fieldName, "sshCommand")) {
			byte[] @as = new byte[1];
			@as[0] = packetType;
			return @as;
		}

		// Only channel requests get the fixed header fields and the table lookup; for any other
		// packet type the field name itself serves as the format list, read right after the type
		// byte.
		if (packetType == 98) { // SSH_MSG_CHANNEL_REQUEST	
	        int channelId = buffer.ReadInt32();
	        			
			if (ByteSegments.EqualsIgnoreCase(fieldName, "channelId"))
				return ByteSegments.GetBytes(""+channelId);
	
	        String requestType = buffer.ReadPrefixedString();
    	    if (ByteSegments.EqualsIgnoreCase(fieldName, "requestType"))
        	    return ByteSegments.GetBytes(requestType);
	
	        bool wantsReply = buffer.ReadBool();
	        if (ByteSegments.EqualsIgnoreCase(fieldName, "wantsReply"))
		        return ByteSegments.GetBytes(""+wantsReply);

			// The key is lowered, so names match regardless of case; a pair missing from the
			// table, such as exec:terminaltype, throws instead of guessing a layout.
			if (!fieldName.StartsWith ("%")) {
				String key = (requestType + ":" + fieldName).ToLower();

				if (!FieldFormats.ContainsKey(key)) {
					throw new EngineException(1500, "Cannot read parameter: field name unknown.");
				}
			
				format = ((String) ThreadWaiter.GetValue (FieldFormats, key));
			}
		}
		
		format = ByteSegments.SubstringFrom(format, 1); // cut %
		String[] parts = ByteSegments.Split(format, ",", true);
		byte[] value = SystemConstants.EmptyBytes; // empty
		
		// Each type consumes its bytes in order. s and m return the length-prefixed bytes as they
		// are, while i, l, b and f return the number or boolean as text bytes, so an int of 80
		// comes back as the bytes of "80". Only the last field's value survives the loop.
		for (int index = 0; index < parts.Length; index++) {
			String part = parts[index];
			if (ByteSegments.EqualsIgnoreCase(part, "s") || ByteSegments.EqualsIgnoreCase(part, "m")) 	value = buffer.ReadPrefixedBytes();     	else
			if (ByteSegments.EqualsIgnoreCase(part, "i")) 					  	value = ByteSegments.GetBytes(""+buffer.ReadInt32()); else 
			if (ByteSegments.EqualsIgnoreCase(part, "l"))						value = ByteSegments.GetBytes(""+buffer.ReadInt64()); else
			if (ByteSegments.EqualsIgnoreCase(part, "b"))						value = ByteSegments.GetBytes(""+buffer.ReadByte());	 	else
			if (ByteSegments.EqualsIgnoreCase(part, "f"))						value = ByteSegments.GetBytes(""+buffer.ReadBool());	
			else throw new EngineException(1500, "Cannot read parameter: field type unknown.");
		}
		  
		return value;		
	}
	
	/**
	* reads the field and returns it as text
	*/
	public static String ReadRequestValueText (byte[] data, String fieldName) {
		return ByteSegments.GetString (App.Certificates.RequestDataCodec.ReadRequestValue (data, fieldName));
	}
	
	/**
	 * writes the field value into the buffer
	 */ 
	public static byte[] WriteRequestValue (byte[] prefix, String fieldType, String value) {
		// Writes the prefix bytes first when given, then exactly one value of fieldType, and
		// returns the combined bytes.
		ByteBuffer buffer = new ByteBuffer();
		
		if (prefix != null) {
			buffer.WriteArray (prefix);
		}

        int start = 0, radix = 10;
		// A 0x prefix switches m, l, i and b to radix 16 and skips the two marker characters:
		// "0x1F" with type i parses "1F" and writes the int 31. s writes the text unchanged, 0x
		// included, and f does not use the radix.
		if (value.StartsWith("0x")) {
			start = 2; radix= 16;
		}
		
		if (ByteSegments.EqualsIgnoreCase(fieldType, "s")) {
			buffer.WriteString(value);
		} else
		if (ByteSegments.EqualsIgnoreCase(fieldType, "sb"))  {
			// sb expects text in the form DecodeBytes accepts and writes the decoded bytes with a
			// length prefix.
			buffer.WriteLengthPrefixed(ByteSegments.Decode (8,ByteSegments.GetBytes (value)));
		} else
		if (ByteSegments.EqualsIgnoreCase(fieldType, "m")) {
			buffer.WriteLengthPrefixed(new BigNumber(ByteSegments.SubstringFrom(value,start), radix).ToByteArray());
		} else
		if (ByteSegments.EqualsIgnoreCase(fieldType, "l")) {
			buffer.WriteInt64(ByteSegments.ParseLong(ByteSegments.SubstringFrom(value,start), radix));
		} else
		if (ByteSegments.EqualsIgnoreCase(fieldType, "i")) {
			buffer.WriteInt32((int) ByteSegments.ParseLong(ByteSegments.SubstringFrom(value, start), radix));
		} else
		if (ByteSegments.EqualsIgnoreCase(fieldType, "b")) {
			buffer.AppendByte((byte) ByteSegments.ParseLong(ByteSegments.SubstringFrom(value,start), radix));
		} else
		if (ByteSegments.EqualsIgnoreCase(fieldType, "f")) {
			// Boolean.Parse accepts true or false in any letter case and throws FormatException
			// for other text.
			buffer.WriteBool(Boolean.Parse(value));
		} else throw new EngineException(1500, "Cannot write parameter: field type unknown.");	
			
		return buffer.ToArray();
	} 
	
	/**
	 * output to hexadecimal
	 */
	public static String EncodeBytes (byte[] data) {
		return ByteSegments.ToAsciiText(ByteSegments.Encode (8,data));
	}
	
	/**
	 * input from hexadecimal
	 */
	public static byte[] DecodeBytes (String text) {
		return ByteSegments.Decode (8, ByteSegments.FromAsciiText (text));
	}
}

}

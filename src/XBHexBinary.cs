/*
 * Converts between hexBinary text and XBByteArray contents. decodeXML reads hex digits in pairs,
 * high nibble first, skipping whitespace and accepting either letter case, and appends one byte
 * per pair. It throws XBValidationException on any other character or on a dangling digit.
 * Encoding writes two uppercase digits per byte, either to a TextWriter or, through a
 * StringWriter, to a returned string.
 */
namespace com.garlabex.xbinder.runtime
{
	using System;
	
	// DESCRIPTION:
	//    This class is used for hexBinary encoding and decoding.
	//    The decode methods decode from passed in strings.
	
	public class XBHexBinary {
	    public XBHexBinary() {
	    }
	    
	    public static XBByteArray decodeXML(string text) {
	        return decodeXML(text, null);
	    }
	    
	    // Fill in the given XBByteArray with the value represented by the input string.
	    public static XBByteArray decodeXML(string text, XBByteArray bytes) {
	        // A supplied array is reset and refilled, so its earlier contents are lost, and that
	        // same object is returned.
	        if (bytes == null)
	            bytes = new XBByteArray();
	        else
	            bytes.reset();
	        
	        int len = text.Length;
	        bool firstDigit = true;
	        int value = 0;
	        
	        for (int i = 0; i < len; i++) {
	            char ch = text[i];
	            int num;
	            
	            // Skip whitespace
	            if (Char.IsWhiteSpace(ch))
	                continue;
	            else if ('0' <= ch && ch <= '9')
	                num = ch - '0';
	            else if ('a' <= ch && ch <= 'f')
	                num = ch - 'a' + 10;
	            else if ('A' <= ch && ch <= 'F')
	                num = ch - 'A' + 10;
	            else
	                throw new XBValidationException("Invalid character in hexBinary string: " + ch + " (not a hexadecimal digit)");
	            
	            // The first digit of a pair fills the high nibble, and the second is ORed in
	            // before the byte is stored; "4f" gives 4<<4 = 64, then 64|15 = 79.
	            if (firstDigit) {
	                value = num << 4;
	                firstDigit = false;
	            }
	            else {
	                value |= num;
	                bytes.add((sbyte) value);
	                firstDigit = true;
	            }
	        }
	        
	        // A leftover high nibble means the digit count was odd, as in "ABC".
	        if (!firstDigit)
	            throw new XBValidationException("Invalid hexBinary string: odd number of digits in source data");
	        
	        return bytes;
	    }
	    
	    // Generate a string for an XBByteArray
	    public static string encodeXMLToString(XBByteArray bytes) {
	        System.IO.StringWriter stream = new System.IO.StringWriter();
	        encodeXMLToStream(bytes, stream);
	        return stream.ToString();
	    }

	    // Write the character data from the XBByteArray to the given TextWriter.
	    public static void encodeXMLToStream(XBByteArray bytes, System.IO.TextWriter writer) {
	        try {
	            sbyte[] data = bytes.internalArray();
	            int count = bytes.size();
	            for (int i = 0; i < count; i++) {
	                // Masking with 0xFF widens the signed byte to 0..255 before the shift, so -1
	                // becomes 255 and is written as "FF".
	                int value = SupportClass.URShift(data[i] & 0xFF, 4);
	                if (value <= 9)
	                    writer.Write((char) (value + '0'));
	                else
	                    writer.Write((char) (value - 10 + 'A'));
	                
	                value = data[i] & 0x0F;
	                if (value <= 9)
	                    writer.Write((char) (value + '0'));
	                else
	                    writer.Write((char) (value - 10 + 'A'));
	            }
	        } catch (System.IO.IOException ioe) {
	            // The IOException becomes the inner exception, and its message becomes the
	            // XBException message.
	            throw new XBException(ioe);
	        }
	    }
	}
}

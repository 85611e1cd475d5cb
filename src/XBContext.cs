namespace com.garlabex.xbinder.runtime
{
	using System;
	using System.Collections.Generic;
	using System.Xml;
	
	// DESCRIPTION:
	// This class provides schema-level context for the C# XML data binding runtime.
	// It is usually allocated per XML document.  It is used to decode and
	// encode the xsi:schemaLocation and xsi:noNamespaceSchemaLocation
	// attributes of the document.
	
	public class XBContext
	{
	  // Attributes
	  
	  private string noNamespaceSchemaLocation;
	  /// <summary>
	  /// Holds the whitespace-separated tokens of xsi:schemaLocation in document order, namespace
	  /// and location alternating as read; entries are never paired or checked.
	  /// </summary>
	  private IList<string> schemaLocation = new List<string>();
	  
	  // Methods
	  
	  public XBContext()  
	  {
	  }
	  
	  public virtual string NoNamespaceSchemaLocation
	  {
	  	get
	  	{
	  		return noNamespaceSchemaLocation;
	  	}
	  	
	  	set
	  	{
	  		noNamespaceSchemaLocation = value;
	  	}
	  }
	  
	  public virtual IList<string> SchemaLocation
	  {
	  	get
	  	{
	  		return schemaLocation;
	  	}
	  }
	  
	  // Clear any schemaLocation attributes
	    
	  public virtual void clearSchemaLocationAttrs()  
	  {
	    schemaLocation.Clear();
	    noNamespaceSchemaLocation = null;
	  }
	  
	  // Decode any special XML schema attributes such as
	  // xsi:schemaLocation and xsi:noNamespaceSchemaLocation.
	    
	  public virtual void decodeSchemaLocationAttrs(XmlTextReader reader)  
	  {
	    // Check for schemaLocation attribute
	    
	    string xsiSL = reader.GetAttribute("schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
	    
	    if (xsiSL != null)
	      {
	        // Collapsing first leaves single spaces with no leading or trailing run, so the split
	        // below yields no empty tokens for a non-empty value.
	        xsiSL = XBSimpleType.whitespaceCollapse(xsiSL);
	        string[] strs = xsiSL.Split(new char[]{' '});
			foreach (string s in strs)
			{
				// Appends rather than replaces, so decoding a second element without clearing
				// first accumulates tokens from both.
				schemaLocation.Add(s);
			}
	      }
	    

	    // Check for noNamespaceSchemaLocation attribute

	    string xsiNSSL = reader.GetAttribute("noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
	    
	    if (xsiNSSL != null)
	      {
	        // An attribute present but empty is stored as the empty string, which encode then
	        // skips.
	        noNamespaceSchemaLocation = xsiNSSL;
	      }
	    
	  }
	  
	  // Encode any special XML schema attributes such as
	  // xsi:schemaLocation and xsi:noNamespaceSchemaLocation.
	    
	  public virtual void encodeSchemaLocationAttrs(XBXmlEncoder encoder)  
	  {
	    // Output noNamespaceSchemaLocation
	    
	    if (noNamespaceSchemaLocation != null && noNamespaceSchemaLocation.Length > 0)
	        encoder.encodeAttr("noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "xsi", noNamespaceSchemaLocation);

	    // Output (namespace) schemaLocation
	    
	    if (schemaLocation.Count > 0) 
	    {
	      System.Text.StringBuilder buf = new System.Text.StringBuilder();
	      
	      foreach (string s in schemaLocation)
	      {
	      	buf.Append(s);
	      	buf.Append(' ');
	      }
	      // Drops the single trailing space added after the last token; safe because Count > 0
	      // guarantees at least one separator was appended.
	      buf.Length = buf.Length - 1;
	      
	      encoder.encodeAttr("schemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "xsi", buf.ToString());
	    }
	  }
	}
}

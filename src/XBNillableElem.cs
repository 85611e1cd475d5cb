namespace com.garlabex.xbinder.runtime
{
	// DESCRIPTION:
	// This class provides a container for nillable element types.
	
	public class XBNillableElem<T> 
	{
	  // Attributes
	  
	  public T elemValue;
	  
	  /// <summary>
	  /// Set independently of elemValue; a nilled element may still carry a value.
	  /// </summary>
	  public bool isNilled;
	  
	  // Methods
	  
	  public XBNillableElem()  
	  {
	  }
	  
	  public XBNillableElem(T elemValue, bool isNilled)  
	  {
	    this.elemValue = elemValue;
	    this.isNilled = isNilled;
	  }
	}
}

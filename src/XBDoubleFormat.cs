namespace com.garlabex.xbinder.runtime
{
	using System;
 
	/// <summary>
	/// Formats a double or float as XML decimal or exponential text under digit and exponent limits
	/// fixed at construction; each call uses its own Temp, so an instance holds no per-call state.
	/// </summary>
	public class XBDoubleFormat
	{

	  private int totalDigits;       //-1 indicates undefined for floats and doubles
	  private int fractionDigits;
	  private int fractionMinDigits;
	  private int integerMaxDigits;
	  private int integerMinDigits;
	  private char expSymbol;
	  private int expMinValue;
	  private int expMaxValue;
	  private int expDigits;
	  private bool signPresent;
	  private bool pointPresent;
	  private bool expPresent;
	  private bool expSignPresent;

	  /// <summary>
	  /// Defaults: unlimited total, fraction and integer digits, at least one integer digit, 'E'
	  /// exponent with the widest range, and no minimum exponent width, which selects the
	  /// no-exponent layout for exponents 0 to 9.
	  /// </summary>
	  public XBDoubleFormat()  : 
	    this(-1, System.Int32.MaxValue, 0, System.Int32.MaxValue, 1, 'E', -32768, 32767, -1, false, false, false, false)
	  {
	  }
	  
	  //Construct an instance of an XBDoubleFormat that contains the rules for formatting 
	  //an XML decimal type, which is what is used to represent floats and doubles in XML.
	  //  totalDigits - maximum number of significant digits when in noexp format
	  //	-1 = unlimited
	  //	Only for floats and doubles
	  //  fractionDigits - maximum number of digits to the right of the decimal point
	  //	-1 = unlimited
	  //  fractionMinDigits - minimum number of digits to the right of the decimal pont
	  //  integerMaxDigits - maximum number of digits to the left of the decimal point
	  //	-1 = unlimited
	  //	Only for floats and doubles
	  //  integerMinDigits - minimum number of digits to the left of the decimal point
	  //  expSymbol - the exponent character.  Must be E, e, or 0 if no exponent is allowed
	  //  expMinValue - minimum expoential value when exponential is to be used
	  //  expMaxValue - maximum expoential value.  When the exponent is greater than the
	  //	maxValue or less than minValue, the exponential format is used. 
	  //  expDigits - when exponential format is used, this is the minimum number of digits
	  //	to use for the exponent.  If -1, then there is no minimum.
	  //  signPresent - true if the sign is to be present when the value is positive
	  //  pointPresent - true if the decimal point should always be present.
	  //  expPresent - true if the exponent should always be present.
	  //  expSignPresent - true if the sign should be present when the exponent is positive
	  public XBDoubleFormat(int totalDigits, int fractionDigits, int fractionMinDigits, int integerMaxDigits, int integerMinDigits, char expSymbol, int expMinValue, int expMaxValue, int expDigits, bool signPresent, bool pointPresent, bool expPresent, bool expSignPresent)  
	  {
	    if (totalDigits != -1 && totalDigits < 1)
	        throw new System.ArgumentException("totalDigits must be positive");
	    
	    if (fractionDigits < 0 && fractionDigits != -1)
	        throw new System.ArgumentException("fractionDigits must be non-negative");
	    
	    if (integerMaxDigits < 0 && integerMaxDigits != -1)
	        throw new System.ArgumentException("integerMaxDigits must be non-negative");
	    
	    switch (expSymbol)
	    {
	      case 'E': case 'e': case '0': 
	        break;
	      
	      default: 
	        throw new System.ArgumentException("Exponent character must be 'E', 'e', or '0'");
	      
	    }
	    
	    if (expDigits < -1)
	        throw new System.ArgumentException("expDigits must be non-negative or -1 (undefined)");
	    
	    this.totalDigits = totalDigits;
	    
	    // -1 maps to Int32.MaxValue so later comparisons need no special case for "unlimited".
	    if (fractionDigits == -1)  
	      this.fractionDigits = System.Int32.MaxValue;
	    else 
	      this.fractionDigits = fractionDigits;
	    
	    // A fractionMinDigits of zero or below leaves the field at its default of 0.
	    if (fractionMinDigits > 0)
	        this.fractionMinDigits = fractionMinDigits;
	    
	    if (integerMaxDigits == -1)  
	      this.integerMaxDigits = System.Int32.MaxValue;
	    else 
	      this.integerMaxDigits = integerMaxDigits;

	    // At least one integer digit is always printed, so 0.5 comes out as 0.5 rather than .5.
	    if (integerMinDigits > 0)
	        this.integerMinDigits = integerMinDigits;
	    else 
	      this.integerMinDigits = 1;
	    
	    this.expSymbol = expSymbol;
	    this.expMinValue = expMinValue;
	    this.expMaxValue = expMaxValue;
	    this.expDigits = expDigits;
	    this.signPresent = signPresent;
	    this.pointPresent = pointPresent;
	    this.expPresent = expPresent;
	    this.expSignPresent = expSignPresent;
	  }

	  //Format the floating point number according to the rules
	  //contained in this instance.
	  public virtual string format(double value)  
	  {
	    Temp fTemp = new Temp();
	    
	    //Set defaults if none specified 
	    
	    if (totalDigits == -1)
	      fTemp.mOverallMaxSignDigits = 12;
	    else //totalDigits can only be specified for floats and doubles
	      fTemp.mOverallMaxSignDigits = totalDigits;
	    
	    return locFormatDouble(value, fTemp);
	  }
	  
	  public virtual string format(float value)  
	  {
	    Temp fTemp = new Temp();
	    
	    // A float is widened to double here; the 7-digit default hides the extra binary digits,
	    // e.g. 0.1f prints 0.1 rather than 0.100000001.
	    if (totalDigits == -1)  //Set defaults if none specified
	      fTemp.mOverallMaxSignDigits = 7;
	    else   //totalDigits can only be specified for floats and doubles
	      fTemp.mOverallMaxSignDigits = totalDigits;
	    
	    return locFormatDouble(value, fTemp);
	  }

	  //  This method formats the input double according to the rules specified.
	  //
	  //  1	Compute and extract the sign from the value being converted
	  //  2	Prepare the value for conversion by removing the sign
	  //  3	Compute the base 10 exponent denoting the position of the leading digit
	  //	and the remaining mantissa value.
	  //  4	Depending on the exponent rules, compute the number of digits to the
	  //	left of the decimal point and the exponent to be written, rounding
	  //	the mantissa as needed.
	  //  5	Generate the sign, the digits to the left of the decimal point,
	  //	the decimal point and the digits to the right of the decimal point.
	  //  6	Remove trailing zeros beyond the minimum number of fraction digits
	  //	and pad with zeros up to that minimum.
	  //  7	Generate the exponent if needed.
	  //	
	  private string locFormatDouble(double x, Temp s)  
	  {
	    // Maximum number of digits in the final string:
	    if (integerMaxDigits >= s.mOverallMaxSignDigits)
	      s.mOverallMaxPlacesLeft = s.mOverallMaxSignDigits;
	    else
	      s.mOverallMaxPlacesLeft = integerMaxDigits;
	    
	    // maxMantDigits is how many digits may follow the point, capped by the significant-digit
	    // budget.
	    if (fractionDigits >= s.mOverallMaxSignDigits)
	      s.maxMantDigits = s.mOverallMaxSignDigits;
	    else 
	      s.maxMantDigits = fractionDigits;

	    System.Text.StringBuilder destString = new System.Text.StringBuilder(512);

	    // Position where a run of trailing zeros starts in the destination
	    int numDestChar = 0;
	    int resultLen, i, exp1;
	    int expDig = expDigits;

	    // Special values bypass every digit rule and use the XML lexical forms.
	    if (x == System.Double.PositiveInfinity)
	      return "INF";

	    if (x == System.Double.NegativeInfinity)
	      return "-INF";
	    
	    if (System.Double.IsNaN(x))
	      return "NaN";

	    extractXmlDouble(x, s);

		// A narrowed exponent range takes priority over expDigits when choosing the layout; only
		// with the full default range does expDigits decide. With no exponent ('0') the unit
		// layout is used, as it alone writes every digit out.
		if (expMinValue > -32768 || expMaxValue < 32767)
		  calcMpAndExpExp(s);
	    else if (expDig >= 1 && expSymbol != '0') 
	      calcMpAndExpNonUnitStd(s);
	    else if (expDig == 0 || expSymbol == '0') 
	      calcMpAndExpUnitStd(s);
	    else 
	      calcMpAndExpAsNoExp(s);

	    // 7.  Generate the value
	    //     7.1 Sign of value
	    if (s.xmlSign < 0 || signPresent)
	      destString.Append(s.xmlSign < 0?'-':'+');

	    //     7.2 If value < 1, more digits to right of point than left.
	    //         else if value >= 1 then need (exp + 1) to left of point
	    resultLen = (s.mantissaExp >= 1) ? s.mantissaExp : 0;

	    int overallMinLength = integerMinDigits;

	    // This case handles values like "0.0"
	    if (resultLen == 0 && s.maxMantDigits == 0 && overallMinLength == 0 && fractionMinDigits == 0)
	      overallMinLength = 1;

	    //     7.3 Print digits before the decimal point
	    //     7.3.1  Print leading zeroes before digits when
	    //            resultLen < overallMinLength
	    if (resultLen < overallMinLength)
	    {
	      // Pads the integer part with leading zeros up to integerMinDigits.
	      for (i = (overallMinLength - resultLen); i > 0; i--)
	        destString.Append('0');
	    }

	    //     7.3.4  If 0 < x < 1, print the decimal point and leading fraction zeros
	    int j = 0, k;
	    if (s.mantissaExp < 1)
		{
	      k = -s.mantissaExp;
	      j = 0;

	      destString.Append('.');  // put decimal point
	      numDestChar = destString.Length;

	      // Leading fraction zeros count against both the fraction limit and the significant-digit
	      // budget.
	      for (; (k > 0 && j < s.maxMantDigits && s.mOverallMaxSignDigits > 0); k--)
		  { 
	        destString.Append('0');
	        j++;
	        s.mOverallMaxSignDigits--;
	      }
	    }
	    else
	      j = -s.mantissaExp;

	    // 7.4 Print the digits in the mantissa
	    while ((j < s.maxMantDigits) && (s.mOverallMaxSignDigits > 0)) 
		{
	      // mantValue stays in [0,10) between iterations, so its integer part is the next digit.
	      int mndigint = (int) s.mantValue;
	      destString.Append(mndigint);
	      j++;

	      if (j > 0)   // Trailing zeros
		  {
	        if (mndigint != 0)
	            numDestChar = 0;
	        else if (numDestChar == 0)
	            // Remember where the run of trailing zeros starts
	            numDestChar = destString.Length - 1;

	      }
		  else 
		  {
			// Digits to the left of the point; put the point after the last one
			s.mOverallMaxPlacesLeft--;
	        // j reaches 0 after the last integer digit; the point goes there and trailing-zero
	        // tracking starts.
	        if (j == 0)
	            destString.Append('.');
	      }

	      s.mOverallMaxSignDigits--;
	      
		  // If run out of digits, loop stops
		  if ((s.mOverallMaxSignDigits == 0) || 
			  (j == s.maxMantDigits) ||
			  ((j < 0) && (s.mOverallMaxPlacesLeft == 0)))
	        break;
	      s.mantValue = s.mantValue - mndigint;
	      s.mantValue = 10.0 * s.mantValue;
	    }

	    //  7.3.3  Pad with zeros up to the decimal point
	    while (j < 0) 
	    {
	      destString.Append('0');
	      j++;
	      if (j == 0)
	          destString.Append('.');
	    }

	    // Cuts a run of trailing fraction zeros but keeps at least fractionMinDigits, e.g. 1.2500
	    // with a minimum of 3 becomes 1.250.
	    if (numDestChar != 0 && j > fractionMinDigits) 
	    {
	      int realLen = destString.Length;
	      int numBlanks = realLen - numDestChar;
	      if (fractionMinDigits > (j - numBlanks)) 
	      {
	        numDestChar = fractionMinDigits - j + realLen;
	        j = fractionMinDigits;
	      }
	      else 
	          j -= numBlanks;

	      destString.Length = numDestChar;
	    }

	    for (; j < fractionMinDigits; j++) 
	       destString.Append('0');

	    // With no fraction digits left and pointPresent false, the dangling point is dropped, so
	    // 5. becomes 5.
	    if (j == 0 && !pointPresent)
	        destString.Length = destString.Length - 1;
	    
	    // 7.5 Write the exponential part if needed
	    if (s.xmlExponent != 0 || expPresent)
		{
	      
	      // Concatenate the user specified Exponent char 
	      destString.Append(expSymbol);
	      
	      if (s.xmlExponent < 0)
		  {
	        destString.Append('-');
	        s.xmlExponent = -s.xmlExponent;
	      }
	      else if (expSignPresent)
	          destString.Append('+');
	      
	      // 7.5.5  Digits (& maybe leading zeros) somewhere in the range 0-4 to
	      // pack exponent
	      if (s.xmlExponent >= 1000) 
		    {
	        exp1 = 4;
	        i = 10000;
	      }
		  else if (s.xmlExponent >= 100) 
		    {
	        exp1 = 3;
	        i = 1000;
	      }
	      else if (s.xmlExponent >= 10) {
	        exp1 = 2;
	        i = 100;
	      }
	      else {
	        exp1 = 1;
	        i = 10;
	      }
	      // 7.5.6  Write Leading zero to pack the exponent
	      if (expDig > 0)
		  {
	        // Zero-pads the exponent to expDigits, e.g. an exponent of 5 with expDigits 3 prints
	        // 005.
	        for (; expDig > exp1; expDig--)
	          destString.Append('0');
	      }
	      
	      //     Write the exponent digits
	      while (i > 1)
		  {
	        int denom = i/10;
	        // Takes one decimal digit per pass from the left, e.g. 123 with i=1000 gives 1, 2, 3.
	        int digit = (s.xmlExponent%i)/denom;
	        destString.Append((char )(digit + '0'));
	        i = i/10;
	      }
	    }
	    return destString.ToString();
	  }
	  
	  
	  /// <summary>
	  /// Adds half a unit in the last kept digit to mantValue so the truncating digit loop rounds;
	  /// when no digit survives, mantValue becomes 10 (round up) or 0.
	  /// </summary>
	  private void adjustForRounding(Temp s)  
	  {
	    double temp;
	    int ndigitstoRemove;

	    if (s.mantissaExp > s.mOverallMaxPlacesLeft)
	      ndigitstoRemove = 1 - s.mOverallMaxPlacesLeft;
	    else if (s.mantissaExp >= 1)
	    {
			// Is exponential overlapping with our truncation from right?
			int xmlPrec = s.mantissaExp + s.maxMantDigits;
			if (s.mOverallMaxSignDigits < xmlPrec)
			  xmlPrec = s.mOverallMaxSignDigits;

			ndigitstoRemove = 1 - xmlPrec;

	    }
	    else
		{
	      int k = s.maxMantDigits + s.mantissaExp;
	      ndigitstoRemove = 1 - k;
	    }

	    if (ndigitstoRemove < 1)
	    {
	      // E.g. keeping 3 digits gives ndigitstoRemove -2, adding 0.005 to a value like 1.2345.
	      temp = 0.5 * System.Math.Pow(10.0, ndigitstoRemove);
	      s.mantValue = s.mantValue + temp;
	    }
	    else
		  {
	      // Only the leading digit is at stake: 5 or more carries to 10, anything less becomes 0.
	      if (ndigitstoRemove == 1 && s.mantValue >= 5.0)
		      s.mantValue = 10.0;
	      else
	        s.mantValue = 0.0;
	    }
	  }

	  //  Recompute matissa and exponent inside 
	  //  mantissa is always 0.d..d format
	  //  exponent starts at 0
	  //
	  private void calcMpAndExpUnitStd(Temp s)  
	  {

	    // Too many integer digits for the limit: use the most allowed and move the remaining
	    // magnitude into the exponent.
	    if (s.xmlExponent + 1 > s.mOverallMaxPlacesLeft && expSymbol != '0')
	    {
	      s.mantissaExp = s.mOverallMaxPlacesLeft;
	      s.xmlExponent = s.xmlExponent - (s.mantissaExp - 1);
	    }
	    else
		{
	      s.mantissaExp = s.xmlExponent + 1;

	      s.xmlExponent = 0;
	    }

	    if (s.mantValue != 0.0) // Rounding was requested ....
	    {

	      adjustForRounding(s);

	      if (s.mantValue == 0.0) 
		  {
	        s.xmlExponent = 0;
	        return;
	      }

	      // Rounding carried into a new digit, e.g. 9.99 to 10.0; renormalize and grow the
	      // exponent or the integer part.
	      if (s.mantValue >= 10.0) 
		  {
	        s.mantValue /= 10.0;

	        if (s.xmlExponent != 0) 
	        {
	          s.xmlExponent++;
	          return;

	        }
	        else if (expSymbol == '0' || s.mantissaExp < s.mOverallMaxPlacesLeft) 
	        {
	          s.mantissaExp++;
	          return;
	        }
			else // expSymbol != '0' && mantissaExp == mOverallMaxPlacesLeft
	        {
	          // An exponent is allowed and there is no room for another integer digit, so the carry
	          // is recorded as exponent 1.
	          s.xmlExponent = 1;
	          return;
	        }

	      }

	    }
	  }

	  //  Recompute matissa and exponent inside 
	  //  mantissa is always d.d..d format
	  //  exponent (if any) starts at 0
	  //
	  private void calcMpAndExpNonUnitStd(Temp s)  
	  {
	    // Under these conditions, exactly one digit precedes the point and the rest goes to the
	    // exponent.
	    if (s.mOverallMaxPlacesLeft == 1 || integerMaxDigits == System.Int32.MaxValue)
	      s.mantissaExp = 1;
	    else if (s.mOverallMaxPlacesLeft == 0)
	    {
	      s.mantissaExp = 0;
	      s.xmlExponent++;
	    }
	    else
		{
	      // Min and Max boundaries on numbers on the left of the point

	      s.mantissaExp = 1;
	      // Integer places left over once the fraction digits are reserved from the
	      // significant-digit budget.
	      int ourOrder = s.mOverallMaxSignDigits - s.maxMantDigits;

	      if (ourOrder >= s.mOverallMaxPlacesLeft)
	        s.mantissaExp = s.mOverallMaxPlacesLeft;
	      else
		  {
	        if (s.mantissaExp < ourOrder)
	          s.mantissaExp = ourOrder;

	        if ((s.mantissaExp < integerMinDigits) && (integerMinDigits <= (s.xmlExponent + 1)))
	          s.mantissaExp = integerMinDigits;
	        else if (s.mantissaExp < (s.xmlExponent + 1) && (s.xmlExponent + 1) < integerMinDigits)
	          s.mantissaExp = (s.xmlExponent + 1);

	        if (s.mantissaExp > s.mOverallMaxPlacesLeft)
	          s.mantissaExp = s.mOverallMaxPlacesLeft;
	      }

	      // Whatever is shown left of the point is taken out of the exponent, e.g. exponent 5 with
	      // 3 integer digits leaves E3.
	      s.xmlExponent = s.xmlExponent - (s.mantissaExp - 1);
	    }

	    if (s.mantValue != 0.0) // Rounding was requested ....
		{

	      adjustForRounding(s);

	      if (s.mantValue >= 10.0) 
		  {
	        s.mantValue /= 10.0;
	        s.xmlExponent++;
	      }
	    }

	  }

	  // Keeps the exponent within expMinValue..expMaxValue.  Whatever
	  // lies beyond those bounds is moved into the number of digits
	  // to the left of the decimal point.

	  private void calcMpAndExpExp(Temp s)  
	  {
	    // The exponent's own bounds decide placement here, so integerMaxDigits is replaced by the
	    // full digit budget.
	    s.mOverallMaxPlacesLeft = s.mOverallMaxSignDigits;

	    if (s.xmlExponent < expMinValue)
		{
	      // E.g. exponent -7 with expMinValue -3 gives mantissaExp -3: three leading fraction
	      // zeros and E-3.
	      s.mantissaExp = 1 - (expMinValue - s.xmlExponent);
	      s.xmlExponent = expMinValue;
	    }
	    else if (s.xmlExponent > expMaxValue)
		{
	      s.mantissaExp = 1 + (s.xmlExponent - expMaxValue);
	      s.xmlExponent = expMaxValue;
	    }
	    else
	      s.mantissaExp = 1;

	    if (s.mantValue != 0.0) // Rounding was requested ....
		{
	      adjustForRounding(s);

	      if (s.mantValue >= 10.0) 
		  {
	        s.mantValue /= 10.0;

	        // At the top of the range the carry goes into an extra integer digit instead of the
	        // exponent.
	        if (s.xmlExponent == expMaxValue)
	        {
	          s.mantissaExp++;
	          return;
	        }
	        s.xmlExponent++;
	      }
	    }
	  }

	  // Uses no exponent when the leading digit is within the first
	  // ten places to the left of the decimal point; otherwise the
	  // mantissa is in d.d..d format.
	  private void calcMpAndExpAsNoExp(Temp s)  
	  {
	    // Exponents 1 to 9 are written out in full; 0 and negatives keep a single integer digit
	    // with exponent 0 or the negative exponent.
	    if (s.xmlExponent > 0 && s.xmlExponent < 10)
	    {
	      s.mantissaExp = s.xmlExponent + 1;
	      s.xmlExponent = 0;
	    }
	    else
	      s.mantissaExp = 1;

		if (s.mantValue != 0.0)
	    {
	      adjustForRounding(s);

	      if (s.mantValue >= 10.0) 
		  {
	        s.mantValue /= 10.0;

	        if (s.xmlExponent != 0)
	        {
	          s.xmlExponent++;
	          return;
	        }

	        // A carry from 9.99..e9 would give 11 integer digits, so the output switches to 1.0E10
	        // instead.
	        if (s.mantissaExp == 10)
	        {
	          s.xmlExponent = s.mantissaExp;
	          s.mantissaExp = 1;
	          return;
	        }
	        s.mantissaExp++;
	      }
	    }
	  }

	  // Extracts sign, value and base 10 exponent from the given double value
	  // 0.125 -> sign = 1, mantValue = 1.25, exponent = -1
	  // -0.125 -> sign = -1, mantValue = 1.25, exponent = -1
	  private void extractXmlDouble(double d, Temp fTemp)  
	  {
	    if (d < 0)
	    {
	      fTemp.xmlSign = -1;
	      d = -d;
	    }
	    else
	      fTemp.xmlSign = 1;

	    if (d == 0.0) 
	    {
	      fTemp.mantValue = 0;
	      fTemp.xmlExponent = 0;
	      return;
	    }

	    // Skips Log10 for values between 1 and 10; exactly 1 and 10 take the Log10 path and give
	    // exponents 0 and 1.
	    if (d > 1.0 && d < 10.0) 
	    {
	      fTemp.mantValue = d;
	      fTemp.xmlExponent = 0;
	      return;
	    }

	    double exp = System.Math.Log10(d);
	    fTemp.xmlExponent = (int) exp;

	    // The cast truncates toward zero, so negative logs are lowered one to get the floor, e.g.
	    // log10(0.05) = -1.3 gives -2.
	    if (exp < fTemp.xmlExponent)
	        fTemp.xmlExponent = fTemp.xmlExponent - 1;
	    
	    fTemp.mantValue = d/System.Math.Pow(10, fTemp.xmlExponent);
	  }
	  
	  
	  // Auxiliary classes that define local structures
	  private sealed class Temp
	  {
	    public int xmlSign;
	    public double mantValue;
	    public int xmlExponent;
	    public int mantissaExp;
	    public int mOverallMaxSignDigits;
	    public int mOverallMaxPlacesLeft;
	    public int maxMantDigits;
	  }
	}
}

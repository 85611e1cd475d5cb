namespace com.garlabex.xbinder.runtime
{
	
	using System;
	
	// DESCRIPTION:
	// This class provides runtime support for the XML duration data type.
	
	public class XBDuration
	{
	   
	
	  /// <summary>  The number of years in the time span represented.</summary>
	  private uint _years;
	
	  /// <summary>  The number of months in the time span represented.</summary>
	  private uint _months;
	
	  /// <summary>  The number of days in the time span represented.</summary>
	  private uint _days;
	
	  /// <summary>  The number of hours in the time span represented.</summary>
	  private uint _hours;
	
	  /// <summary>  The number of minutes in the time span represented.</summary>
	  private uint _minutes;
	
	  /// <summary>  The number of seconds in the time span represented.</summary>
	  private double _seconds;
	
	  /// <summary>  This variable indicates whether or not the years field was explicitly set.</summary>
	  private bool yearSet = false;
	
	  /// <summary>  This variable indicates whether or not the months field was explicitly set.</summary>
	  private bool monthSet = false;
	
	  /// <summary>  This variable indicates whether or not the days field was explicitly set.</summary>
	  private bool daySet = false;
	
	  /// <summary>  This variable indicates whether or not the hours field was explicitly set.</summary>
	  private bool hourSet = false;
	
	  /// <summary>  This variable indicates whether or not the minutes field was explicitly set.</summary>
	  private bool minuteSet = false;
	
	  /// <summary>  This variable indicates whether or not the seconds field was explicitly set.</summary>
	  private bool secondSet = false;
	
	
	  /// <summary>  Duration is broken into sub-fields and then normalized to the following
	  /// field values.
	  /// </summary>
	  private uint ourYears;
	  private uint ourMonths;
	  private uint ourDays;
	  private uint ourHours;
	  private uint ourMinutes;
	  private double ourSeconds;
	
	  /// <summary>  This variable indicates whether or not this is a positive time span (a time
	  /// inteval toward the future) or a negative time span (a time interval
	  /// toward the past).  A positive time span is indicated by a sign value of
	  /// 1 and a negative time span is indicated by a sign value of -1.
	  /// </summary>
	  private int sign;
	
	  /// <summary>  Creates an empty, positive Duration instance.
	  /// </summary>
	  public XBDuration()  
	  {
		sign = 1;
	  }
	
	  /// <summary>  Constructs a Duration instance that contains the values given.  This is
	  /// the most direct frm of constructing a Duration.
	  /// </summary>
	  /// <param name="isPositive">a boolean value of true indicates that this Duration is
	  /// positive, otherwise the Duration is negative
	  /// </param>
	  /// <param name="years">the number of years in this Duration instance
	  /// </param>
	  /// <param name="months">the number of months in this Duration instances
	  /// </param>
	  /// <param name="days">the number of days in this Duration instance
	  /// </param>
	  /// <param name="hours">the number of hours in this Duration instance
	  /// </param>
	  /// <param name="minutes">the number of minutes in this Duration instance
	  /// </param>
	  /// <param name="seconds">the number of seconds in this Duration instance
	  /// </param>
	  public XBDuration(bool isPositive, uint years, uint months, uint days, uint hours, uint minutes, double seconds)  
	  {
		
		// The sign is kept apart from the unsigned fields; this constructor leaves every *Set flag
		// false, so zero fields are omitted by ToString.
		sign = isPositive?1:- 1;	    
		_years = years;
		_months = months;
		_days = days;
		_hours = hours;
		_minutes = minutes;
		_seconds = seconds;
	  }
	
	  /// <summary>  Constructs a Duration instance using the string provided.  This fucntion
	  /// is of importance during binding and validation, it provides a means
	  /// to quickly identify and parse valid Duration strings.
	  /// </summary>
	  /// <param name="textDuration">a string thought to be a valid Duration
	  /// </param>
	  /// <exception cref="Exception">indicates that there was a problem with the string
	  /// format provided
	  /// </exception>
	  public XBDuration(string textDuration)  
	  {
		bool durationTime = false;
	
		if (textDuration == null)
		  throw new System.Exception("Null pointer");
	
		// Lengths are held in a ushort; text longer than 65535 characters wraps to a shorter
		// length.
		ushort length = (ushort) textDuration.Length;
		if (length == 0)
		  throw new Exception("Invalid duration string: string length is 0");
	
		if ((textDuration[0] != '-') && (textDuration[0] != 'P'))
		  throw new Exception("Invalid duration string: first character is expected to be " + '-' + " or " + 'P');
	
		sign = (textDuration[0] == 'P')?1:- 1;
		// A leading '-' is assumed to be followed by 'P'; the character at index 1 is skipped
		// without being checked.
		ushort startIndex = (ushort) ((sign == 1)?1:2);
	
		System.Text.StringBuilder temp = new System.Text.StringBuilder();
		for (ushort index = startIndex; index < length; index++)
		{
		  char ch;
		  
		  ch = textDuration[index];
		  // Digits and points collect in temp until a designator letter says which field they
		  // belong to.
		  if (System.Char.IsDigit(ch) || ch == '.')
		  {
			temp.Append(ch);
		  }
		  else
		  {
			switch (ch)
			{
			  
			case 'D': 
			  {
				// Convert.ToUInt32 throws for empty text, a fraction or overflow, so inputs like
				// "PD" or "P1.5D" fail here.
				_days = System.Convert.ToUInt32(temp.ToString());
				daySet = true;
				temp = new System.Text.StringBuilder();
				break;
			}
			  
			case 'H': 
			  {
				hourSet = true;
				_hours = System.Convert.ToUInt32(temp.ToString());
				temp = new System.Text.StringBuilder();
				break;
			}
			  
			case 'M': 
			  {
				
				// M can be in two sections a date section and a time section.
				// to identify which it is we check the boolean variable
				// durationTime.  If it is false we are not in a time section thus the
				// value should be the number of months, and if it
				// is true we are in a time section and the value should be considered
				// the number of minutes.
				if (durationTime)
				{
				  _minutes = System.Convert.ToUInt32(temp.ToString());
				  minuteSet = true;
				}
				else
				{
				  _months = System.Convert.ToUInt32(temp.ToString());
				  monthSet = true;
				}
				temp = new System.Text.StringBuilder();
				// continue and break act alike here, as the switch is the last statement in the
				// loop body.
				continue;
			  }
			  
			case 'S': 
			  {
				_seconds = System.Convert.ToDouble(temp.ToString(), System.Globalization.CultureInfo.InvariantCulture);
				secondSet = true;
				temp = new System.Text.StringBuilder();
				break;
			  }
			  
			case 'T': 
			  {
				// Designators are not checked for order or repetition, so "P1D1D" is accepted and
				// the later value wins.
				if (temp.Length > 0)
				  throw new Exception("Invalid duration string: '" + temp + "' has no designator");
				durationTime = true;
				break;
			  }
			  
			case 'Y': 
			  {
				_years = System.Convert.ToUInt32(temp.ToString());
				yearSet = true;
				temp = new System.Text.StringBuilder();
				break;
			  }
			  
			default: 
			  {
				throw new Exception("Unexpected character '" + ch + "' found in duration string");
			  }
			  
			}
		  }
		}
		// Digits with no designator after them belong to no field.
		if (temp.Length > 0)
		  throw new Exception("Invalid duration string: '" + temp + "' has no designator");
	  }
	
	  public uint Years
	  {
	  	get
	  	{
	  		return _years;
	  	}
	  	
	  	set
	  	{
	  		_years = value;
	  	}
	  }
	
	  public uint Months
	  {
	  	get
	  	{
	  		return _months;
	  	}
	  	
	  	set
	  	{
	  		_months = value;
	  	}
	  }

	  public uint Days
	  {
	  	get
	  	{
	  		return _days;
	  	}
	  	
	  	set
	  	{
	  		_days = value;
	  	}
	  }
	  
	  public uint Hours
	  {
	  	get
	  	{
	  		return _hours;
	  	}
	  	
	  	set
	  	{
	  		_hours = value;
	  	}
	  }

	  public uint Minutes
	  {
	  	get
	  	{
	  		return _minutes;
	  	}
	  	
	  	set
	  	{
	  		_minutes = value;
	  	}
	  }
	  
	  public double Seconds
	  {
	  	get
	  	{
	  		return _seconds;
	  	}
	  	
	  	set
	  	{
	  		_seconds = value;
	  	}
	  }
	
	  public int Sign
	  {
	  	get
	  	{
	  		return sign;
	  	}
	  	
	  	set
	  	{
	  		sign = value;
	  	}
	  }
	
	  /// <summary>  Compares the two Duration objects for equality.  Both Durations are
	  /// normalized first; they are equal if the sign and <B>all</B> normalized
	  /// fields are equal.  For example 2 years and 24 months are equal.
	  /// </summary>
	  public static bool operator ==(XBDuration duration1, XBDuration duration2)
	  {
        // Casts to object so the null checks do not call this operator recursively.
        if ((object) duration1 == null)
        {
            if ((object) duration2 == null) 
              return true;
            return false;
        }
        else
        {
            if ((object) duration2 == null) 
              return false;
        }
		bool rslt = true;
		bool differentiable = true;
		
		// normalize both Durations
		duration1.normalize();
		duration2.normalize();
		
		// Most significant field is sign, all other fields independent
		// if sign different. Then durations are different no matter
		// what field values were.
		if (duration1.sign != duration2.sign)
		{
		  differentiable = false;
		  rslt = false;
		}
		
		// if whatever is more significant is the same, then test the next
		// step down in significance.
		if (differentiable && duration1.ourYears != duration2.ourYears)
		{
		  differentiable = false;
		  rslt = false;
		}
		
		// if whatever is more significant is the same, then test the next
		// step down in significance.
		if (differentiable && duration1.ourMonths != duration2.ourMonths)
		{
		  differentiable = false;
		  rslt = false;
		}
		
		// if whatever is more significant is the same, then test the next
		// step down in significance.
		if (differentiable && duration1.ourDays != duration2.ourDays)
		{
		  differentiable = false;
		  rslt = false;
		}
		
		// if whatever is more significant is the same, then test the next
		// step down in significance.
		if (differentiable && duration1.ourHours != duration2.ourHours)
		{
		  differentiable = false;
		  rslt = false;
		}
		
		// if whatever is more significant is the same, then test the next
		// step down in significance.
		if (differentiable && duration1.ourMinutes != duration2.ourMinutes)
		{
		  differentiable = false;
		  rslt = false;
		}
		
		// if whatever is more significant is the same, then test the next
		// step down in significance.
		if (differentiable)
		  if (duration1.ourSeconds != duration2.ourSeconds)
		  {
			differentiable = false;
			rslt = false;
		  }
		
		// if cannot differentiate in the above tests then the two must
		// be equal.
		return rslt;
	  }
	  
	  /// <summary>
	  /// Compares normalized fields from most significant down; days are never carried into
	  /// months, so P30D and P1M are ordered by months alone. A negative duration is less than a
	  /// positive one, and of two negative ones the larger magnitude is the smaller.
	  /// </summary>
	  public static bool operator >(XBDuration duration1, XBDuration duration2)
	  {
		
		bool rslt = false;
		
		if (duration1.sign != duration2.sign)
		  return duration1.sign > duration2.sign;
		// Both negative: the fields below compare magnitudes, so the operands swap.
		if (duration1.sign < 0)
		{
		  XBDuration swap = duration1;
		  duration1 = duration2;
		  duration2 = swap;
		}
		
		// normalize both Durations
		duration1.normalize();
		duration2.normalize();
		
		// if whatever is more significant is the opposite, then the current
		// test result holds.
		if (duration1.ourYears < duration2.ourYears)
		  rslt = false;
		else if (duration1.ourYears > duration2.ourYears)
		  rslt = true;
		// if whatever is more significant is the opostie, then the current
		// test result holds.
		else if (duration1.ourMonths < duration2.ourMonths)
		  rslt = false;
		else if (duration1.ourMonths > duration2.ourMonths)
		  rslt = true;
		
		// if whatever is more significant is the opposite, then the current
		// test result holds.
		else if (duration1.ourDays < duration2.ourDays)
		  rslt = false;
		else if (duration1.ourDays > duration2.ourDays)
		  rslt = true;
		
		// if whatever is more significant is the opposite, then the current
		// test result holds.
		else if (duration1.ourHours < duration2.ourHours)
		  rslt = false;
		else if (duration1.ourHours > duration2.ourHours)
		  rslt = true;
		
		// if whatever is more significant is the opposite, then the current
		// test result holds.
		else if (duration1.ourMinutes < duration2.ourMinutes)
		  rslt = false;
		else if (duration1.ourMinutes > duration2.ourMinutes)
		  rslt = true;
		
		// if whatever is more significant is the opposite, then the current
		// test result holds.
		else if (duration1.ourSeconds < duration2.ourSeconds)
		  rslt = false;
		else if (duration1.ourSeconds > duration2.ourSeconds)
		  rslt = true;
		
		// if all fields are equal the result is false.
		return rslt;
	  }
	  
	  public static bool operator <(XBDuration duration1, XBDuration duration2)
	  {
		bool rslt = false;
		
		if (duration1.sign != duration2.sign)
		  return duration1.sign < duration2.sign;
		// Both negative: the fields below compare magnitudes, so the operands swap.
		if (duration1.sign < 0)
		{
		  XBDuration swap = duration1;
		  duration1 = duration2;
		  duration2 = swap;
		}
		
		// normalize both Durations
		duration1.normalize();
		duration2.normalize();
		
		// if whatever is more significant is the opposite, then the current
		// test result holds.
		if (duration1.ourYears > duration2.ourYears)
		  rslt = false;
		else if (duration1.ourYears < duration2.ourYears)
		  rslt = true;
		// if whatever is more significant is the opostie, then the current
		// test result holds.
		else if (duration1.ourMonths > duration2.ourMonths)
		  rslt = false;
		else if (duration1.ourMonths < duration2.ourMonths)
		  rslt = true;
		
		// if whatever is more significant is the opposite, then the current
		// test result holds.
		else if (duration1.ourDays > duration2.ourDays)
		  rslt = false;
		else if (duration1.ourDays < duration2.ourDays)
		  rslt = true;
		
		// if whatever is more significant is the opposite, then the current
		// test result holds.
		else if (duration1.ourHours > duration2.ourHours)
		  rslt = false;
		else if (duration1.ourHours < duration2.ourHours)
		  rslt = true;
		
		// if whatever is more significant is the opposite, then the current
		// test result holds.
		else if (duration1.ourMinutes > duration2.ourMinutes)
		  rslt = false;
		else if (duration1.ourMinutes < duration2.ourMinutes)
		  rslt = true;
		
		// if whatever is more significant is the opposite, then the current
		// test result holds.
		else if (duration1.ourSeconds > duration2.ourSeconds)
		  rslt = false;
		else if (duration1.ourSeconds < duration2.ourSeconds)
		  rslt = true;
		
		// if all fields are equal the result is false.
		return rslt;
	  }
	  
	  public static bool operator >=(XBDuration duration1, XBDuration duration2)
	  {
		// Derived from < and >.
		return !(duration1 < duration2);
	  }

	  public static bool operator <=(XBDuration duration1, XBDuration duration2)
	  {
		return !(duration1 > duration2);
	  }
	  
	  public static bool operator !=(XBDuration duration1, XBDuration duration2)
	  {
		return !(duration1 == duration2);
	  }
	  
	  /// <summary>
	  /// A null argument, or one of another type, is not equal.
	  /// </summary>
	  public override bool Equals(object obj)
	  {
		if (!(obj is XBDuration))
		{
		  return false;
		}
		else
		  return (this == (XBDuration) obj);
	  }
	  
	  public override int GetHashCode()
	  {		
		// Hashes the normalized fields, so equal durations like PT60M and PT1H hash alike.
		normalize();
		return HashCode.Combine(sign, ourYears, ourMonths, ourDays, ourHours, ourMinutes, ourSeconds);
	  }
	  
	  /// <summary>  Computes the normalized fields of this Duration.  All values greater
	  /// than their maximums are moved into the next more significant field and
	  /// set to their correct range value.  For example if the Duration had
	  /// hours = 94, the normalized hours value would be 22 and 3 days would be
	  /// added to the normalized days value.
	  /// </summary>
	  private void  normalize()
	  {
		ourSeconds = _seconds;
		ourMinutes = _minutes;
		ourHours = _hours;
		ourDays = _days;
		ourMonths = _months;
		ourYears = _years;
		
		// Fractional seconds carry whole minutes, e.g. 125.5 seconds gives 2 minutes and 5.5
		// seconds.
		if (ourSeconds >= 60.0F)
		{
		  ourMinutes += (uint) (ourSeconds / 60.0F);
		  ourSeconds = ourSeconds % 60.0F;
		}
		
		if (ourMinutes >= 60)
		{
		  ourHours += ourMinutes / 60;
		  ourMinutes = ourMinutes % 60;
		}
		
		if (ourHours >= 24)
		{
		  ourDays += ourHours / 24;
		  ourHours = ourHours % 24;
		}
		
		// Days never carry into months, since a month has no fixed length.
		if (ourMonths >= 12)
		{
		  ourYears += ourMonths / 12;
		  ourMonths = ourMonths % 12;
		}
	  }
	  
	  /// <summary>  Returns the string version of this instance.
	  /// </summary>
	  /// <returns> string version of this durations string value.
	  /// </returns>
	  public override string ToString()
	  {
		System.Text.StringBuilder value = new System.Text.StringBuilder();
		// produce string value of this instance.
		// if value is negative add negative sing first.
		// there is no postive sign, datatype is positive without sign.
		if (sign == - 1)
		  value.Append('-');
		
		// always prepend a P
		value.Append('P');
		
		// if year is not 0 add Y
		if ((_years > 0) || (yearSet))
		{
		  value.Append(_years);
		  value.Append('Y');
		}
		
		// if month is not 0 add M
		if ((_months > 0) || (monthSet))
		{
		  value.Append(_months);
		  value.Append('M');
		}
		
		// if day is not 0 add D
		if ((_days > 0) || (daySet))
		{
		  value.Append(_days);
		  value.Append('D');
		}
		
		// 'T' is written if any time field is nonzero or was set by parsing, so a parsed "PT0S"
		// prints back as "PT0S".
		bool timeSet = (_hours > 0) || (_minutes > 0) || (_seconds > 0);
		bool timeValueSet = hourSet || minuteSet || secondSet;
		
		// add time separator as necessary
		if (timeSet || timeValueSet)
		  value.Append('T');
		
		// if hour is not 0 add H
		if ((_hours > 0) || (hourSet))
		{
		  value.Append(_hours);
		  value.Append('H');
		}
		
		// if minute is not 0 add M
		if ((_minutes > 0) || (minuteSet))
		{
		  value.Append(_minutes);
		  value.Append('M');
		}
		
		// if second is not 0 add S
		if ((_seconds > 0) || (secondSet))
		{
		  value.Append(_seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
		  value.Append('S');
		}
		
		// With no field written, a zero duration is written as PT0S, since a bare P is invalid.
		if (value[value.Length - 1] == 'P')
		  value.Append("T0S");
		
		return value.ToString();
	  }
	}
}

/*
 * A last-in, first-out stack built on a List whose end is the top, so addFirst pushes and
 * removeFirst pops without shifting the other elements.
 */
using System;

namespace com.garlabex.xbinder.runtime
{
	public class XBStack<E>
	{
		// contains the E elements of the stack
		private System.Collections.Generic.List<E> stack = new System.Collections.Generic.List<E>();
		
		public XBStack()
		{
			EmptyStack();
        }

		private void  EmptyStack()
		{
		}

		virtual public bool Empty
		{
			get
			{
				return stack.Count == 0;
			}
			
		}
		
		public  virtual void  addFirst(E e)
		{
			stack.Add(e);
		}
		
		
		public  virtual E peekFirst()
		{
			// On an empty stack this returns default(E), null or zero, while removeFirst throws
			// ArgumentOutOfRangeException instead.
			if (stack.Count == 0) return default(E);
			
			return stack[stack.Count - 1];
		}
		
		public  virtual E removeFirst()
		{
			if (stack.Count == 0)
				throw new System.ArgumentOutOfRangeException("Attempt to access element of empty weak set");
			
			E returnValue = stack[stack.Count - 1];
			stack.RemoveAt(stack.Count - 1);
			return returnValue;
		}
			
		public  virtual int size()
		{
			return stack.Count;
		}
	}
}

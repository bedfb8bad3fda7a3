namespace AgentService.Ontology.Schema.Abstract
{
	using System;
	using AgentService.Ontology.Validation;

	/// <summary>
	/// This class implements the AbsPrimitiveSlotsHolder object. It partially implements the 
	/// SlotsHolder interface on top of AbsObjectImpl  and provides all 
	/// the infrastructure to set a slot with a 
	/// primitive or immutable type for an object given the type name of 
	/// the object and a slot name. It provides also all the infrastructure for get an obejct from
	/// a slot.
	/// </summary>
	/// <see cref="DececureHolder">
	/// <see cref="AbsObjectImpl">
	public class AbsPrimitiveSlotsHolder:AbsObjectImpl
	{
		/// <summary>
		/// It invokes the super class and set the typeName field on the SO(Schema Object) value
		/// </summary>
		/// <see cref="AbsObjectImpl">
		/// <param name="typeName">a string which represents the name of the type</param>
		protected AbsPrimitiveSlotsHolder(string typeName):base(typeName)
		{
		}

		/// <summary>
		/// It overload the SetAttribute with a primitive type for val1
		/// </summary>
		/// <param name="name">a string that represents the name of the slot</param>
		/// <param name="val">an object which represents the absolute object that you want to set onto this slot</param>
		/// <see cref="DececureHolder#SetAttribute(string, AbsObject);">
		public void  SetAttribute(System.String name, System.String val)
		{
			try
			{
				// Every typed overload wraps the value as an AbsPrimitive first, so the same rule
				// applies: the first value set under a name wins.
				base.SetAttribute(name, AbsPrimitive.Wrap(val));
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It overload the SetAttribute with a primitive type for val1
		/// </summary>
		/// <param name="name">a string that represents the name of the slot</param>
		/// <param name="val">an object which represents the absolute object that you want to set onto this slot</param>
		/// <see cref="DececureHolder#SetAttribute(string, AbsObject);">
		public void  SetAttribute(string name, bool val)
		{
			try
			{
				base.SetAttribute(name, AbsPrimitive.Wrap(val));
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It overload the SetAttribute with a primitive type for val1
		/// </summary>
		/// <param name="name">a string that represents the name of the slot</param>
		/// <param name="val">an object which represents the absolute object that you want to set onto this slot</param>
		/// <see cref="DececureHolder#SetAttribute(string, AbsObject);">
		public void  SetAttribute(string name, int val)
		{
			try
			{
				base.SetAttribute(name, AbsPrimitive.Wrap(val));
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It overload the SetAttribute with a primitive type for val1
		/// </summary>
		/// <param name="name">a string that represents the name of the slot</param>
		/// <param name="val">an object which represents the absolute object that you want to set onto this slot</param>
		/// <see cref="DececureHolder#SetAttribute(string, AbsObject);">
		public void  SetAttribute(string name, long val)
		{
			try
			{
				base.SetAttribute(name, AbsPrimitive.Wrap(val));
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It overload the SetAttribute with a primitive type for val1
		/// </summary>
		/// <param name="name">a string that represents the name of the slot</param>
		/// <param name="val">an object which represents the absolute object that you want to set onto this slot</param>
		/// <see cref="DececureHolder#SetAttribute(string, AbsObject);">
		public void  SetAttribute(string name, float val)
		{
			try
			{
				base.SetAttribute(name, AbsPrimitive.Wrap(val));
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It overload the SetAttribute with a primitive type for val1
		/// </summary>
		/// <param name="name">a string that represents the name of the slot</param>
		/// <param name="val">an object which represents the absolute object that you want to set onto this slot</param>
		/// <see cref="DececureHolder#SetAttribute(string, AbsObject);">
		public void  SetAttribute(string name, double val)
		{
			try
			{
				base.SetAttribute(name, AbsPrimitive.Wrap(val));
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It overload the SetAttribute with a primitive type for val1
		/// </summary>
		/// <param name="name">a string that represents the name of the slot</param>
		/// <param name="val">an object which represents the absolute object that you want to set onto this slot</param>
		/// <see cref="DececureHolder#SetAttribute(string, AbsObject);">
		public void  SetAttribute(string name, System.DateTime val)
		{
            // Unlike the other overloads, this one has no wrapping handler, so exceptions reach
            // the caller unchanged.
            base.SetAttribute(name, AbsPrimitive.Wrap(val));
		}
		
		/// <summary>
		/// It overload the   SetAttribute with a primitive type for val1
		/// </summary>
		/// <param name="name">a string that represents the name of the slot</param>
		/// <param name="val">an object which represents the absolute object that you want to set onto this slot</param>
		/// <see cref="DececureHolder#SetAttribute(string, AbsObject);">
		public void  SetAttribute(string name, byte[] val)
		{
            base.SetAttribute(name, AbsPrimitive.Wrap(val));
		}
		
		/// <summary>
		/// It returns the string based on the name of the abs Object
		/// </summary>
		/// <param name="name">a string which represents the name of the absolute object</param>
		/// <returns>
		/// the result in string format of the GetString method on this abstract object
		/// </returns>
		public string GetString(string name)
		{
			AbsPrimitive ap = (AbsPrimitive) GetAbsObject(name);
            // A missing slot gives null here, while the numeric getters below throw on a missing
            // slot.
            return ap != null ? ap.GetString() : null;
		}
		
		/// <summary>
		/// It gets a boolean value of a schema based on its name
		/// </summary>
		/// <param name="name">a string that represents the name of an ObjectSchema object</param>
		/// <returns>
		/// a boolean value of an AbsObject
		/// </returns>	
		public bool GetBoolean(string name)
		{
			// A missing slot makes this throw a NullReferenceException, and a slot that is not an
			// AbsPrimitive makes it throw an InvalidCastException.
			return ((AbsPrimitive) GetAbsObject(name)).GetBoolean();
		}

		/// <summary>
		/// It gets an integer value of a schema based on its name
		/// </summary>
		/// <param name="name">a string that represents the name of an ObjectSchema object</param>
		/// <returns>
		/// an int value of an AbsObject
		/// </returns>	
		public int GetInteger(string name)
		{
			return ((AbsPrimitive) GetAbsObject(name)).GetInteger();
		}
		
		/// <summary>
		/// It gets a long value of a schema based on its name
		/// </summary>
		/// <param name="name">a string that represents the name of an ObjectSchema object</param>
		/// <returns>
		/// a long value of an AbsObject
		/// </returns>	
		public long GetLong(string name)
		{
			return ((AbsPrimitive) GetAbsObject(name)).GetLong();
		}

		/// <summary>
		/// It gets a float value of a schema based on its name
		/// </summary>
		/// <param name="name">a string that represents the name of an ObjectSchema object</param>
		/// <returns>
		/// a float value of an AbsObject
		/// </returns>	
		public float GetFloat(string name)
		{
            return ((AbsPrimitive)GetAbsObject(name)).GetFloat();
		}
		
		/// <summary>
		/// It gets a double value of a schema based on its name
		/// </summary>
		/// <param name="name">a string that represents the name of an ObjectSchema object</param>
		/// <returns>
		/// a double value of an AbsObject
		/// </returns>	
		public double GetDouble(string name)
		{
			return ((AbsPrimitive) GetAbsObject(name)).GetDouble();
		}
		
		/// <summary>
		/// It gets a date value of a schema based on its name
		/// </summary>
		/// <param name="name">a string that represents the name of an ObjectSchema object</param>
		/// <returns>
		/// a date value of an AbsObject
		/// </returns>	
		public System.DateTime GetDate(string name)
		{
            AbsPrimitive ap = (AbsPrimitive)GetAbsObject(name);
            // No null check is made, so a missing date slot throws instead of returning a default
            // value.
            return ap.GetDate();
		}
		
		/// <summary>
		/// It returns a byte value of a schema based on its name
		/// </summary>
		/// <param name="name">a string that represents the name of an ObjectSchema object</param>
		/// <returns>
		/// a byte value of an AbsObject
		/// </returns>	
		public byte[] GetByteSequence(string name)
		{
			AbsPrimitive ap = (AbsPrimitive) GetAbsObject(name);
            // A missing slot gives null, as GetString does.
            return ap != null ? ap.GetByteSequence() : null;
		}
	}
}

using System;

namespace AgentService.Ontology.Schema.Abstract
{
	/// <summary>
	/// An abstract descriptor holding one primitive value. Its type name is that of the matching
	/// primitive schema in BasicOntology; it has no slots.
	/// </summary>
	public class AbsPrimitive : AbsTerm
	{
		private string typeName;
		private object value;

		public AbsPrimitive(string typeName)
		{
			this.typeName = typeName;
		}

		private static AbsPrimitive Make(string typeName, object value)
		{
			AbsPrimitive p = new AbsPrimitive(typeName);
			p.value = value;
			return p;
		}

		/// <summary>
		/// A null string or byte array gives null, so a slot set with it stays empty.
		/// </summary>
		public static AbsPrimitive Wrap(string value)
		{
			return value == null ? null : Make(BasicOntology.BO_string, value);
		}

		public static AbsPrimitive Wrap(byte[] value)
		{
			return value == null ? null : Make(BasicOntology.byte_sequence, value);
		}

		public static AbsPrimitive Wrap(bool value) { return Make(BasicOntology.boolean, value); }
		public static AbsPrimitive Wrap(int value) { return Make(BasicOntology.integer, value); }
		public static AbsPrimitive Wrap(long value) { return Make(BasicOntology.BO_long, value); }
		public static AbsPrimitive Wrap(float value) { return Make(BasicOntology.BO_float, value); }

		/// <summary>
		/// BasicOntology has no double schema, so a double takes the float type name.
		/// </summary>
		public static AbsPrimitive Wrap(double value) { return Make(BasicOntology.BO_float, value); }
		public static AbsPrimitive Wrap(DateTime value) { return Make(BasicOntology.date, value); }

		public string GetString() { return (string)value; }
		public bool GetBoolean() { return (bool)value; }
		public int GetInteger() { return Convert.ToInt32(value); }
		public long GetLong() { return Convert.ToInt64(value); }
		public float GetFloat() { return Convert.ToSingle(value); }
		public double GetDouble() { return Convert.ToDouble(value); }
		public DateTime GetDate() { return (DateTime)value; }
		public byte[] GetByteSequence() { return (byte[])value; }

		public string GetTypeName()
		{
			return typeName;
		}

		public AbsObject GetAbsObject(string name)
		{
			return null;
		}

		public string[] GetNames()
		{
			return null;
		}
	}
}

// Stand-in for the script runtime's UnityScript.Lang: the growing Array and the built-in parseInt.
using System.Collections;

namespace UnityScript.Lang
{
	/// <summary>A list that grows when an index past its end is set.</summary>
	public class Array : ArrayList
	{
		public Array(int length)
		{
			for (int i = 0; i < length; i++) Add(null);
		}

		public override object this[int index]
		{
			get { return base[index]; }
			set
			{
				while (Count <= index) Add(null);
				base[index] = value;
			}
		}
	}

	public class UnityBuiltins
	{
		public static int parseInt(string value) { return int.Parse(value); }
	}
}

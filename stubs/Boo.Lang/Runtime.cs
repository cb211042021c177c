// Stand-in for the script runtime's Boo.Lang: the duck-typing attribute that compiled scripts carry.
using System;

namespace Boo.Lang
{
	[AttributeUsage(AttributeTargets.All)]
	public class DuckTypedAttribute : Attribute { }
}

// Stands in for UnityScript.Lang.UnityBuiltins, the UnityScript runtime's global functions parseInt and
// parseFloat: they read the leading number of a string and give 0 when there is none.
using System;
using System.Globalization;

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static int parseInt(string value)
		{
			string number = LeadingNumber(value, false);
			int result;
			return int.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out result) ? result : 0;
		}

		public static float parseFloat(string value)
		{
			string number = LeadingNumber(value, true);
			float result;
			return float.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0f;
		}

		// The numeric part at the start of the string (after blanks): sign, digits, and for floats a decimal
		// point and an exponent.
		static string LeadingNumber(string value, bool allowFraction)
		{
			if (value == null) return "";
			string s = value.Trim();
			int i = 0;
			if (i < s.Length && (s[i] == '-' || s[i] == '+')) i++;
			while (i < s.Length && char.IsDigit(s[i])) i++;
			if (allowFraction)
			{
				if (i < s.Length && s[i] == '.')
				{
					i++;
					while (i < s.Length && char.IsDigit(s[i])) i++;
				}
				if (i < s.Length && (s[i] == 'e' || s[i] == 'E'))
				{
					int j = i + 1;
					if (j < s.Length && (s[j] == '-' || s[j] == '+')) j++;
					if (j < s.Length && char.IsDigit(s[j]))
					{
						while (j < s.Length && char.IsDigit(s[j])) j++;
						i = j;
					}
				}
			}
			return s.Substring(0, i);
		}
	}
}

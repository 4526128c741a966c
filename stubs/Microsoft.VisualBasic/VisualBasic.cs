// Stand-in for the Visual Basic runtime (Microsoft.VisualBasic.dll), which Debian's Mono does not ship
// and whose NuGet package lacks these members: only the members that JapSWord's Form1 calls.
using System;

namespace Microsoft.VisualBasic
{
	public enum CompareMethod
	{
		Binary = 0,
		Text = 1
	}

	public static class Strings
	{
		//Позиция (с 1) последнего вхождения StringMatch, начиная с Start (-1 - с конца), 0 - если нет
		public static int InStrRev(string StringCheck, string StringMatch, int Start, CompareMethod Compare)
		{
			if (Start == 0 || Start < -1)
				throw new ArgumentException("Start");
			if (StringCheck == null)
				StringCheck = "";
			if (StringMatch == null)
				StringMatch = "";
			if (Start == -1 || Start > StringCheck.Length)
				Start = StringCheck.Length;
			if (StringMatch.Length == 0)
				return Start;
			if (StringCheck.Length == 0 || StringMatch.Length > Start)
				return 0;
			StringComparison comparison = Compare == CompareMethod.Text ? StringComparison.CurrentCultureIgnoreCase : StringComparison.Ordinal;
			return StringCheck.LastIndexOf(StringMatch, Start - 1, Start, comparison) + 1;
		}

		public static string Mid(string str, int Start)
		{
			return Mid(str, Start, int.MaxValue);
		}

		//Подстрока с позиции Start (с 1) длиной не более Length
		public static string Mid(string str, int Start, int Length)
		{
			if (Start <= 0)
				throw new ArgumentException("Start");
			if (Length < 0)
				throw new ArgumentException("Length");
			if (str == null || Start > str.Length)
				return "";
			return str.Substring(Start - 1, Math.Min(Length, str.Length - Start + 1));
		}
	}

	public static class Conversion
	{
		//Наибольшее целое, не превосходящее Number
		public static double Int(double Number)
		{
			return Math.Floor(Number);
		}
	}
}

namespace Microsoft.VisualBasic.CompilerServices
{
	public static class StringType
	{
		public static string FromInteger(int Value)
		{
			return Value.ToString();
		}
	}

	public static class IntegerType
	{
		//Текст в целое; не число - InvalidCastException
		public static int FromString(string Value)
		{
			double dbl;
			if (Value == null || !double.TryParse(Value.Trim(), out dbl))
				throw new InvalidCastException("Conversion from string \"" + Value + "\" to type 'Integer' is not valid.");
			return Convert.ToInt32(dbl);
		}
	}
}

// Stand-in for the Visual Basic runtime (Microsoft.VisualBasic.dll), which Debian's Mono does not ship
// and whose NuGet package lacks these members: only the members that JapSWord's Form1 calls.
using System;

namespace Microsoft.VisualBasic
{
	public enum CompareMethod
	{
		Binary = 0
	}

	public static class Strings
	{
		//Позиция (с 1) последнего вхождения StringMatch, начиная с Start (-1 - с конца), 0 - если нет
		public static int InStrRev(string StringCheck, string StringMatch, int Start, CompareMethod Compare)
		{
			if (Start == -1 || Start > StringCheck.Length)
				Start = StringCheck.Length;
			if (StringMatch.Length > Start)
				return 0;
			return StringCheck.LastIndexOf(StringMatch, Start - 1, Start, StringComparison.Ordinal) + 1;
		}

		public static string Mid(string str, int Start)
		{
			return Mid(str, Start, int.MaxValue);
		}

		//Подстрока с позиции Start (с 1) длиной не более Length
		public static string Mid(string str, int Start, int Length)
		{
			if (Length < 0)
				throw new ArgumentException("Length");
			if (Start > str.Length)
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
}

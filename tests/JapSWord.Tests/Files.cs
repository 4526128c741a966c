/*
 * Builds, byte for byte, the puzzle (.jsw) and solution (.jso) files that tests write as input or
 * compare with what Form1 saved, and gives each test a fresh temporary directory. Both formats
 * start with the same four-integer Header; .jso adds a one-byte cross-out flag after each clue and
 * then appends the field cells.
 */
using System;
using System.IO;

namespace JapSWord.Tests
{
	// The file formats of shared/JOBS.md, written by the tests themselves
	internal static class Files
	{
		//Пазл 4x2, 3 фигуры по горизонтали, 1 по вертикали
		public static readonly int[,] HorClues = { { 3, 1 }, { 0, 0 }, { 1, 2 } };
		/// <summary>
		/// Clues are indexed [figure, row] and [column, figure], so HorClues is 3 by 2 and VerClues
		/// 4 by 1 for a 4 by 2 field.
		/// </summary>
		public static readonly int[,] VerClues = { { 2 }, { 1 }, { 3 }, { 0 } };

		public static string NewDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "japsword-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		public static void WriteJsw(string file)
		{
			File.WriteAllBytes(file, Jsw(HorClues, VerClues, 4, 2));
		}

		public static byte[] Jsw(int[,] hor, int[,] ver, int hSize, int vSize)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			Header(writer, hor, ver, hSize, vSize);
			// Iterating a two-dimensional array runs the last index fastest: hor[0,0], hor[0,1],
			// hor[1,0] and so on.
			foreach (int clue in hor)
				writer.Write(clue);
			foreach (int clue in ver)
				writer.Write(clue);
			return stream.ToArray();
		}

		public static byte[] Jso(int[,] hor, bool[,] hMarks, int[,] ver, bool[,] vMarks, int[,] field)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			Header(writer, hor, ver, field.GetLength(0), field.GetLength(1));
			for (int i = 0; i < hor.GetLength(0); i++)
				for (int k = 0; k < hor.GetLength(1); k++)
				{
					writer.Write(hor[i, k]);
					writer.Write(hMarks[i, k]);
				}
			for (int i = 0; i < ver.GetLength(0); i++)
				for (int k = 0; k < ver.GetLength(1); k++)
				{
					writer.Write(ver[i, k]);
					writer.Write(vMarks[i, k]);
				}
			foreach (int cell in field)
				writer.Write(cell);
			return stream.ToArray();
		}

		static void Header(BinaryWriter writer, int[,] hor, int[,] ver, int hSize, int vSize)
		{
			writer.Write(hSize);
			writer.Write(vSize);
			// The header holds the figures-per-row count (3 for HorClues) and the
			// figures-per-column count (1 for VerClues).
			writer.Write(hor.GetLength(0));
			writer.Write(ver.GetLength(1));
		}
	}
}

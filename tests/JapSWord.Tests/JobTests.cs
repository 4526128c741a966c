/*
 * Checks Form1's features one test at a time through the Game driver. Each test opens its own
 * window and then sets fields or clicks cells, clue cells, menus and buttons. It then asserts on
 * the field and clue arrays, status text, title, tooltip, rendered pixels, recorded messages or
 * the bytes of written files. The Paint test proves the cell colours: 0 is dark grey, 1 is white
 * and 2 is black. File tests work in fresh temporary directories and build the expected bytes
 * independently with Files.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace JapSWord.Tests
{
	// One test a job of shared/JOBS.md
	public class JobTests
	{
		[Fact]
		public void Start_ShowsEmptyField()
		{
			using (Game game = new Game())
			{
				Assert.Equal("Японский сканворд", game.Form.Text);
				Assert.Equal(new[] { "Файл", "Игра", "Инструментарий", "Помощь" }, new[] { game.Form.Menu.MenuItems[0].Text, game.Form.Menu.MenuItems[1].Text, game.Form.Menu.MenuItems[2].Text, game.Form.Menu.MenuItems[3].Text });
				// The default game has a 20 by 15 field, with 4 clue columns to the left and 3
				// clue rows above.
				Assert.Equal(new[] { 20, 15 }, new[] { game.Field.GetLength(0), game.Field.GetLength(1) });
				Assert.Equal(new[] { 4, 3 }, new[] { game.Get<int>("intHFigs"), game.Get<int>("intVFigs") });
				Assert.Equal("Изменений: 0", game.Status);
				Assert.NotNull(game.Form.Icon);
			}
		}

		[Fact]
		public void PlayCell_CyclesGreyWhiteBlack()
		{
			using (Game game = new Game())
			{
				game.Click(3, 2);
				Assert.Equal(1, game.Field[3, 2]);
				game.Click(3, 2);
				Assert.Equal(2, game.Field[3, 2]);
				game.Click(3, 2);
				Assert.Equal(0, game.Field[3, 2]);
			}
		}

		[Fact]
		public void Paint_DrawsCellsByStateAndCrossedClues()
		{
			using (Game game = new Game())
			using (Bitmap bitmap = new Bitmap(400, 300))
			{
				game.Field[0, 0] = 1;
				game.Field[1, 0] = 2;
				// Clicking clue column -1 of row 0 crosses out intHorFigs[3, 0], which is then
				// drawn red at x = 13*3 + 6.
				game.Click(-1, 0);
				using (Graphics graphics = Graphics.FromImage(bitmap))
					Game.Raise(game.Get<PictureBox>("pboxGameField"), "OnPaint", new PaintEventArgs(graphics, new Rectangle(0, 0, 400, 300)));
				Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(13 * 4 + 6, 13 * 3 + 6).ToArgb());
				Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(13 * 5 + 6, 13 * 3 + 6).ToArgb());
				Assert.Equal(Color.DarkGray.ToArgb(), bitmap.GetPixel(13 * 6 + 6, 13 * 3 + 6).ToArgb());
				Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(13 * 3 + 6, 13 * 3 + 6).ToArgb());
			}
		}

		[Fact]
		public void ShiftClick_FillsLineWithLastColour()
		{
			using (Game game = new Game())
			{
				// Two clicks turn (5, 1) black. Each shift-click then fills from the previously
				// clicked cell to this one with that cell's colour: row 1 from x 5 to 2, then
				// column 2 from y 1 to 4.
				game.Click(5, 1);
				game.Click(5, 1);
				game.Click(2, 1, MouseButtons.Left, true);
				game.Click(2, 4, MouseButtons.Left, true);
				for (int i = 2; i <= 5; i++)
					Assert.Equal(2, game.Field[i, 1]);
				for (int j = 1; j <= 4; j++)
					Assert.Equal(2, game.Field[2, j]);
				// The cells just past each filled span stay grey, so both ends are inclusive and
				// nothing beyond them is touched.
				Assert.Equal(0, game.Field[6, 1]);
				Assert.Equal(0, game.Field[2, 5]);
			}
		}

		[Fact]
		public void ClueClick_TogglesCrossOut()
		{
			using (Game game = new Game())
			{
				// A negative coordinate plus intHFigs or intVFigs gives the clue index: (-1, 2)
				// marks intHorFigs[3, 2] and (3, -2) marks intVerFigs[3, 1].
				game.Click(-1, 2);
				game.Click(3, -2);
				Assert.True(game.Get<bool[,]>("bHFigsMarked")[3, 2]);
				Assert.True(game.Get<bool[,]>("bVFigsMarked")[3, 1]);
				game.Click(-1, 2);
				Assert.False(game.Get<bool[,]>("bHFigsMarked")[3, 2]);
			}
		}

		[Fact]
		public void RightClick_MeasuresRun()
		{
			using (Game game = new Game())
			{
				for (int i = 2; i <= 5; i++)
					game.Field[i, 7] = 2;
				game.Field[4, 6] = 2;
				// Row 7 has a black run from x 2 to 5 (length 4), and column 4 has a black run at
				// y 6 and 7 (length 2), so right-clicking their shared cell reports both lengths.
				game.Click(4, 7, MouseButtons.Right);
				Assert.Equal("Hor = 4; Ver = 2", game.Get<ToolTip>("SizeToolTip").GetToolTip(game.Get<PictureBox>("pboxGameField")));
			}
		}

		[Fact]
		public void CompletingClick_ReportsSolvedOnlyWhenCorrect()
		{
			using (Game game = new Game())
			{
				game.LoadPuzzle();
				for (int i = 0; i < 5; i++)
					for (int j = 0; j < 5; j++)
						game.Field[i, j] = 1;
				// Clicking the last grey cell turns it white, so the field is full of white and
				// matches no clue.
				game.Field[1, 3] = 0;
				game.Click(1, 3);
				Assert.Empty(game.Messages); //Поле полно, но фигур нет
				System.Array.Copy(Game.Solution, game.Field, Game.Solution.Length);
				// Solution[1, 3] is black. The first click makes the cell white, which is wrong
				// and gives no message. The second click makes it black, which completes the
				// correct field and shows the message.
				game.Field[1, 3] = 0;
				game.Click(1, 3);
				Assert.Empty(game.Messages);
				game.Click(1, 3);
				Assert.Equal(new[] { "Решено! Поздравляю!" }, game.Messages);
			}
		}

		[Fact]
		public void LoadPuzzle_ReadsSizesAndClues()
		{
			string dir = Files.NewDir();
			Files.WriteJsw(Path.Combine(dir, "puzzle.jsw"));
			using (Game game = new Game())
			{
				game.FileName = Path.Combine(dir, "puzzle.jsw");
				game.Menu("mnuLoadNew");
				Assert.Equal("Японский сканворд - puzzle.jsw", game.Form.Text);
				Assert.Equal("puzzle", game.Get<TextBox>("tboxName").Text);
				Assert.Equal(Files.HorClues, game.Get<int[,]>("intHorFigs"));
				Assert.Equal(Files.VerClues, game.Get<int[,]>("intVerFigs"));
				Assert.Equal(new[] { 4, 2 }, new[] { game.Field.GetLength(0), game.Field.GetLength(1) });
				// The window height grows with the 2 field rows plus 1 clue row at 13 pixels each.
				Assert.Equal(13 * (1 + 2) + 1 + 82, game.Form.Height);
			}
		}

		[Fact]
		public void SaveAs_ThenLoadSolution_RoundTrips()
		{
			string file = Path.Combine(Files.NewDir(), "solution.jso");
			using (Game game = new Game())
			{
				game.LoadPuzzle();
				System.Array.Copy(Game.Solution, game.Field, Game.Solution.Length);
				game.Field[0, 0] = 0;
				// With 2 clue slots each way, (-2, 4) crosses out intHorFigs[0, 4] and (4, -1)
				// crosses out intVerFigs[4, 1]. Neither click changes the field.
				game.Click(-2, 4);
				game.Click(4, -1);
				game.FileName = file;
				game.Menu("mnuSaveAs");
			}
			int[,] field = (int[,]) Game.Solution.Clone();
			field[0, 0] = 0;
			bool[,] hMarks = new bool[2, 5];
			bool[,] vMarks = new bool[5, 2];
			hMarks[0, 4] = vMarks[4, 1] = true;
			// The window is disposed before the bytes are compared, and a second window then reads
			// the file back.
			Assert.Equal(Files.Jso(Game.HorClues, hMarks, Game.VerClues, vMarks, field), File.ReadAllBytes(file));
			using (Game game = new Game())
			{
				game.FileName = file;
				game.Menu("mnuLoad");
				Assert.Equal("Японский сканворд - solution.jso", game.Form.Text);
				Assert.True(game.Get<bool[,]>("bHFigsMarked")[0, 4]);
				Assert.True(game.Get<bool[,]>("bVFigsMarked")[4, 1]);
				Assert.Equal(1, game.Get<int[,]>("intVerFigs")[4, 1]);
				Assert.Equal(0, game.Field[0, 0]);
				Assert.Equal(Game.Solution[4, 4], game.Field[4, 4]);
			}
		}

		[Fact]
		public void Save_WritesJsoIntoTasksBesideProgram()
		{
			string dir = Files.NewDir();
			Files.WriteJsw(Path.Combine(dir, "puzzle.jsw"));
			using (Game game = new Game())
			{
				game.FileName = Path.Combine(dir, "puzzle.jsw");
				game.Menu("mnuLoadNew");
				game.Field[1, 0] = 2;
				// The solution is saved into a tasks folder beside the program named by
				// strWorkingPath, and the file takes the loaded puzzle's name. The stale file is
				// deleted so that only this save can produce it.
				game.Set("strWorkingPath", Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "JapSWord.exe")); //Программа - JapSWord.exe, а не testhost
				string tasks = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "tasks");
				Directory.CreateDirectory(tasks);
				File.Delete(Path.Combine(tasks, "puzzle.jso"));
				game.Menu("mnuSaveSolution");
				int[,] field = new int[4, 2];
				field[1, 0] = 2;
				// Nothing is crossed out, so the expected flag arrays are all false, in the loaded
				// puzzle's clue shapes 3 by 2 and 4 by 1.
				Assert.Equal(Files.Jso(Files.HorClues, new bool[3, 2], Files.VerClues, new bool[4, 1], field), File.ReadAllBytes(Path.Combine(tasks, "puzzle.jso")));
			}
		}

		[Fact]
		public void Exit_ClosesWindow()
		{
			// There is no using here because the Exit command itself disposes the form; DoEvents
			// then drains the messages left behind.
			Game game = new Game();
			game.Menu("mnuExit");
			Assert.True(game.Form.IsDisposed);
			Application.DoEvents();
		}

		[Fact]
		public void FirstStep_FillsOverlapsAndCountsChanges()
		{
			using (Game game = new Game())
			{
				game.LoadPuzzle();
				game.Menu("mnuFirstStep");
				// The status counts changed cells. For example, column 1 with clues 1 and 3 needs
				// 1 + 1 + 3 = 5 cells, its whole height, so it is fixed as black, white, black,
				// black, black. Row 4's clue 4 blacks the overlap at x 1 to 3.
				Assert.Equal("Изменений: 13", game.Status);
				Assert.Equal(new[,] { { 0, 0, 2, 0, 0 }, { 2, 1, 2, 2, 2 }, { 2, 0, 1, 0, 2 }, { 0, 0, 2, 0, 2 }, { 0, 2, 2, 0, 0 } }, game.Field);
			}
		}

		[Fact]
		public void FromBorders_ExtendsEdgeFiguresAndClosesThem()
		{
			using (Game game = new Game())
			{
				game.LoadPuzzle();
				game.Menu("mnuFirstStep");
				game.Menu("mnuFromBorders");
				// All four of these cells turn white.
				Assert.Equal("Изменений: 4", game.Status);
				Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { game.Field[3, 1], game.Field[2, 1], game.Field[2, 3], game.Field[3, 3] });
			}
		}

		[Fact]
		public void FromBordersAcrossField_PlacesFiguresLeftAndRight()
		{
			using (Game game = new Game())
			{
				game.LoadPuzzle();
				// With (4, 0) already white, column 4's clues 2 and 1 need 2 + 1 + 1 = 4 cells,
				// exactly the rest of the column. This fixes y 1 to 4 as black, black, white,
				// black. That adds 4 changes to the 11 first-step changes outside column 4, giving
				// 15.
				game.Field[4, 0] = 1;
				game.Menu("mnuFromBordersOnField");
				Assert.Equal("Изменений: 15", game.Status);
				Assert.Equal(new[,] { { 0, 0, 2, 0, 0 }, { 2, 1, 2, 2, 2 }, { 2, 0, 1, 0, 2 }, { 0, 0, 2, 0, 2 }, { 1, 2, 2, 1, 2 } }, game.Field);
			}
		}

		[Fact]
		public void Press_WhitensBeyondReachOfSingleFigure()
		{
			using (Game game = new Game())
			{
				game.LoadPuzzle();
				game.Menu("mnuFirstStep");
				game.Menu("mnuPress");
				// Row 1's single clue 1 already has its black at x 4, so x 0, 2 and 3 turn white.
				// Row 0's clue 3 must cover the blacks at x 1 and 2, so x 4 is out of reach. Row 3
				// adds four more, for 8 changes in all.
				Assert.Equal("Изменений: 8", game.Status);
				Assert.Equal(new[,] { { 0, 1, 2, 1, 0 }, { 2, 1, 2, 2, 2 }, { 2, 1, 1, 1, 2 }, { 0, 1, 2, 1, 2 }, { 1, 2, 2, 1, 0 } }, game.Field);
			}
		}

		[Fact]
		public void NewPuzzle_OkResizesAndCancelOnlyHides()
		{
			using (Game game = new Game())
			{
				game.Menu("mnuNewSW");
				Assert.True(game.Get<TextBox>("tboxHorSize").Visible);
				// Cancel hides the size inputs and shows the field again without resizing.
				Game.Raise(game.Get<Button>("btnCancel"), "OnClick", System.EventArgs.Empty);
				Assert.False(game.Get<TextBox>("tboxHorSize").Visible);
				Assert.True(game.Get<PictureBox>("pboxGameField").Visible);
				Assert.Equal(20, game.Get<int>("intHSize"));
				game.Menu("mnuNewSW");
				game.Get<TextBox>("tboxHorSize").Text = "6";
				game.Get<TextBox>("tboxVerSize").Text = "50";
				game.Get<TextBox>("tboxHFigs").Text = "2";
				game.Get<TextBox>("tboxVFigs").Text = "5";
				Game.Raise(game.Get<Button>("btnOK"), "OnClick", System.EventArgs.Empty);
				Assert.Equal(new[] { 6, 50 }, new[] { game.Field.GetLength(0), game.Field.GetLength(1) });
				// The clue arrays take their shapes from the new sizes: intHorFigs is [HFigs,
				// rows] and intVerFigs is [columns, VFigs].
				Assert.Equal(new[] { 2, 50 }, new[] { game.Get<int[,]>("intHorFigs").GetLength(0), game.Get<int[,]>("intHorFigs").GetLength(1) });
				Assert.Equal(new[] { 6, 5 }, new[] { game.Get<int[,]>("intVerFigs").GetLength(0), game.Get<int[,]>("intVerFigs").GetLength(1) });
				Assert.Equal(11, game.Get<int>("intCellSize"));
				Assert.True(game.Get<MenuItem>("mnuEditMode").Checked);
				Assert.False(game.Get<TextBox>("tboxHorSize").Visible);
				game.Menu("mnuNewSW");
				// An empty size keeps the inputs open and leaves the 6-column field unchanged.
				game.Get<TextBox>("tboxHorSize").Text = "";
				Game.Raise(game.Get<Button>("btnOK"), "OnClick", System.EventArgs.Empty);
				Assert.True(game.Get<TextBox>("tboxHorSize").Visible);
				Assert.Equal(6, game.Field.GetLength(0));
			}
		}

		[Fact]
		public void EditClues_TypedNumberLandsAtNextClick()
		{
			using (Game game = new Game())
			{
				game.Menu("mnuEditMode");
				// In edit mode, clicking clue (-3, 4) opens the edit box for intHorFigs[1, 4]. The
				// typed number is stored only when the next cell is clicked, and an empty box
				// stores 0.
				game.Click(-3, 4);
				TextBox edit = game.Get<TextBox>("tboxEdit");
				Assert.True(edit.Visible);
				edit.Text = "7";
				game.Click(6, -1);
				edit.Text = "12";
				game.Click(0, 0);
				Assert.Equal(7, game.Get<int[,]>("intHorFigs")[1, 4]);
				Assert.Equal(12, game.Get<int[,]>("intVerFigs")[6, 2]);
				game.Click(-3, 4);
				edit.Text = "";
				game.Click(0, 0);
				Assert.Equal(0, game.Get<int[,]>("intHorFigs")[1, 4]);
			}
		}

		[Fact]
		public void SavePuzzle_SqueezesZerosAndLoadsBack()
		{
			string file = Path.Combine(Files.NewDir(), "new.jsw");
			using (Game game = new Game())
			{
				game.LoadPuzzle();
				game.Get<int[,]>("intHorFigs")[0, 3] = 0;
				game.Get<int[,]>("intHorFigs")[1, 3] = 5;
				game.Get<int[,]>("intVerFigs")[2, 0] = 0;
				game.Menu("mnuEditMode");
				// Clearing clue (-2, 0) empties row 0. The box is still open when the puzzle is
				// saved.
				game.Click(-2, 0);
				game.Get<TextBox>("tboxEdit").Text = "";
				game.FileName = file;
				game.Menu("mnuSaveNewSW");
			}
			int[,] hor = (int[,]) Game.HorClues.Clone();
			int[,] ver = (int[,]) Game.VerClues.Clone();
			// Saving moves the non-zero clues to the lowest indexes: row 3's 0, 5 becomes 5, 0,
			// and column 2's 0, 1 becomes 1, 0.
			hor[0, 3] = 5;
			hor[0, 0] = 0;
			ver[2, 0] = 1;
			ver[2, 1] = 0;
			Assert.Equal(Files.Jsw(hor, ver, 5, 5), File.ReadAllBytes(file));
			using (Game game = new Game())
			{
				game.FileName = file;
				game.Menu("mnuLoadNew");
				Assert.Equal(hor, game.Get<int[,]>("intHorFigs"));
				Assert.Equal(ver, game.Get<int[,]>("intVerFigs"));
			}
		}

		[Fact]
		public void Help_ShowsBasicsAndAbout()
		{
			using (Game game = new Game())
			{
				game.Menu("mnuBasic");
				game.Menu("mnuAbout");
				// The two dialogs are answered in turn, so Messages keeps their texts in order.
				Assert.Equal(2, game.Messages.Count);
				Assert.StartsWith("Щелчок по клетке поля: меняет цвет клетки по кругу", game.Messages[0]);
				Assert.Equal("Версия 1.1.0 от 1 апреля 2006 г.", game.Messages[1]);
			}
		}
	}
}

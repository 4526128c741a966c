/*
 * Drives a real, shown Form1 from the tests. Get, Set and Call reach its private fields,
 * properties and methods by reflection. Click, Menu and Raise imitate user input by invoking the
 * controls' protected On* handlers directly. Anything that may open a modal window runs through
 * Answer, whose timer records message-box text in Messages and fills a file dialog with FileName.
 * Parallel tests are switched off for the assembly because Answer scans the process-wide
 * Application.OpenForms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace JapSWord.Tests
{
	// Form1, shown as the program shows it; its members reached by reflection, its modal dialogs answered by a timer
	internal class Game : IDisposable
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		public readonly Form1 Form = new Form1();
		public readonly List<string> Messages = new List<string>();
		public string FileName; //Имя файла для следующего файлового диалога

		public Game()
		{
			Form.Show();
			Application.DoEvents();
		}

		public T Get<T>(string name)
		{
			PropertyInfo property = typeof(Form1).GetProperty(name, All);
			// A property is tried first, then a field; an unknown name fails with a
			// NullReferenceException.
			return (T) (property != null ? property.GetValue(Form) : typeof(Form1).GetField(name, All).GetValue(Form));
		}

		public void Set(string name, object value)
		{
			typeof(Form1).GetField(name, All).SetValue(Form, value);
		}

		/// <summary>
		/// Returns the form's live array, so tests that write game.Field[x, y] change the game
		/// state directly.
		/// </summary>
		public int[,] Field { get { return Get<int[,]>("intGameField"); } }
		public string Status { get { return Get<StatusBarPanel>("sbpChanges").Text; } }

		//Пазл 5x5 (HFigs = VFigs = 2) с известным решением:
		//BBB.. / ....B / BB.BB / .B... / .BBBB (Solution - как intGameField[x, y])
		public static readonly int[,] HorClues = { { 3, 1, 2, 1, 4 }, { 0, 0, 2, 0, 0 } };
		public static readonly int[,] VerClues = { { 1, 1 }, { 1, 3 }, { 1, 1 }, { 1, 1 }, { 2, 1 } };
		/// <summary>
		/// Here 2 is black and 1 is white; Solution[0] is column 0, and its entries 2, 1, 2, 1, 1
		/// read down the column.
		/// </summary>
		public static readonly int[,] Solution = { { 2, 1, 2, 1, 1 }, { 2, 1, 2, 2, 2 }, { 2, 1, 1, 1, 2 }, { 1, 1, 2, 1, 2 }, { 1, 2, 2, 1, 2 } };

		public void LoadPuzzle()
		{
			Set("intHSize", 5);
			Set("intVSize", 5);
			Set("intHFigs", 2);
			Set("intVFigs", 2);
			// ResizeArrays must run after the size fields are set and before the copies, because
			// Array.Copy needs target arrays of the new shape.
			Call("ResizeArrays");
			Array.Copy(HorClues, Get<int[,]>("intHorFigs"), HorClues.Length);
			Array.Copy(VerClues, Get<int[,]>("intVerFigs"), VerClues.Length);
		}

		public void Call(string method)
		{
			typeof(Form1).GetMethod(method, All).Invoke(Form, null);
		}

		//Событие контрола, как его вызывает Windows Forms (OnClick, OnMouseDown...)
		public static void Raise(Control control, string on, EventArgs e)
		{
			// The handler is looked up by the exact event-argument type, for example
			// OnMouseDown(MouseEventArgs).
			control.GetType().GetMethod(on, All, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
		}

		public void Menu(string name)
		{
			// Menu commands may open message boxes or file dialogs, so every menu click goes
			// through Answer.
			Answer(() => Get<MenuItem>(name).PerformClick());
		}

		//Щелчок по клетке (col, row) поля; отрицательные - клетки с цифрами
		public void Click(int col, int row, MouseButtons button = MouseButtons.Left, bool shift = false)
		{
			int size = Get<int>("intCellSize");
			// Clue cells take intHFigs columns and intVFigs rows before the field. With a cell
			// size of 13 and intHFigs 4, col -1 gives x = 13*3 + 6 = 45.
			int x = size * (col + Get<int>("intHFigs")) + size / 2;
			int y = size * (row + Get<int>("intVFigs")) + size / 2;
			// Shift is pressed on the form before the mouse event and released after it, so Form1
			// sees it held during the click.
			if (shift)
				Raise(Form, "OnKeyDown", new KeyEventArgs(Keys.ShiftKey | Keys.Shift));
			Answer(() => Raise(Get<PictureBox>("pboxGameField"), "OnMouseDown", new MouseEventArgs(button, 1, x, y, 0)));
			if (shift)
				Raise(Form, "OnKeyUp", new KeyEventArgs(Keys.ShiftKey | Keys.Shift));
		}

		//Выполняет action, отвечая на его модальные окна: сообщения записываются в Messages, файловым диалогам дается FileName
		public void Answer(Action action)
		{
			// A Windows Forms timer ticks on the UI thread, even inside a modal dialog's message
			// loop, so a blocking dialog opened by action still gets answered.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				// The forms are copied first because closing a dialog changes OpenForms while it
				// is being enumerated.
				foreach (Form dialog in new ArrayList(Application.OpenForms))
				{
					FieldInfo text = dialog.GetType().GetField("msgbox_text", All);
					if (text != null)
					{
						Messages.Add((string) text.GetValue(dialog));
						dialog.DialogResult = DialogResult.OK;
					}
					else if (dialog != Form && FileName != null)
					{
						Find<ComboBox>(dialog, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = FileName;
						// FileName is cleared so that later ticks do not type into the same dialog
						// again while it closes.
						FileName = null;
						Find<Button>(dialog, b => b.Text.Contains("Open") || b.Text.Contains("Save")).PerformClick();
					}
				}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Dispose();
			}
		}

		static T Find<T>(Control parent, Predicate<T> match) where T : Control
		{
			foreach (Control control in parent.Controls)
			{
				T found = control as T;
				// The search is depth-first: a control of type T that fails the match still has
				// its children searched.
				if (found == null || !match(found))
					found = Find(control, match);
				if (found != null)
					return found;
			}
			return null;
		}

		public void Dispose()
		{
			Form.Dispose();
		}
	}
}

/*
 * Runs a Windows Forms window for solving and authoring Japanese grid puzzles, in which numbers
 * beside each row and above each column give the lengths of that line's runs of black cells, in
 * order. The one form holds all state in fields: the field and clue-area sizes, the clue arrays,
 * the cell array (0 grey, 1 white, 2 black) and the strike-through flags. Paint, mouse clicks,
 * solver menu items and file handlers all read and write these arrays directly. Any code that
 * changes a size field must call ResizeArrays before the arrays are indexed again, and must then
 * call Invalidate so that Paint redraws from the new state. Each solver step counts only the cells
 * it actually changes and shows that count in the status bar.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace JapSWord
{
	/// <summary>
	/// The form holds the whole program: its controls, the puzzle state in plain fields, and every
	/// handler that edits, solves, checks, loads or saves that state.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		public Form1()
		{
			this.Load += new System.EventHandler(Form1_Load);
			this.Resize += new System.EventHandler(Form1_Resize);
			// KeyPreview is set to true in InitializeComponent, so these key handlers see Shift
			// even while tboxEdit has focus.
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(Form1_KeyDown);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(Form1_KeyUp);
			
			// These small allocations only keep the arrays non-null. InitVars calls ResizeArrays,
			// which reallocates all five arrays to the real field sizes before any handler indexes
			// them.
			intHorFigs = new int[2, 2];
			intVerFigs = new int[2, 2];
			intGameField = new int[2, 2];
			bHFigsMarked = new bool[2, 2];
			bVFigsMarked = new bool[2, 2];
			// Clue digits are drawn in JWFont, except in play mode on fields taller than 45 rows,
			// where the 11-pixel cells need JWFont7.
			JWFont = new System.Drawing.Font("Tahoma", 8.0F);
			JWFont7 = new System.Drawing.Font("Tahoma", 7.0F);
			// Shared by Form1_Load, which gives it a usage hint, and by the right-click handler,
			// which replaces its text with a measured run length.
			SizeToolTip = new System.Windows.Forms.ToolTip();

			// This call is required by the Windows Form Designer.
			InitializeComponent();
			
			// Add any initialization after the InitializeComponent() call
			InitVars();
		}
		
		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			// The disposing flag is true only on an explicit Dispose call, so the component
			// container is released only on that path; the base call always runs.
			if (disposing)
			{
				if (!(components == null))
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;

		#region Controls declaration

		[System.Runtime.CompilerServices.AccessedThroughProperty("pboxGameField")]
		private System.Windows.Forms.PictureBox _pboxGameField;

		/// <summary>
		/// The setter detaches MouseDown and Paint from the old picture box before it stores the
		/// new one and attaches them, so swapping the control never leaves a box wired twice or a
		/// stale box still wired.
		/// </summary>
		internal virtual System.Windows.Forms.PictureBox pboxGameField
		{
			get { return _pboxGameField; }
			// Synchronized locks the form instance for the length of the setter, so two threads
			// cannot interleave the detach, store and attach steps.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (_pboxGameField != null)
				{
					_pboxGameField.MouseDown -= pboxGameField_MouseDown;
					_pboxGameField.Paint -= pboxGameField_Paint;
				}
				
				_pboxGameField = value;
				
				if (_pboxGameField != null)
				{
					_pboxGameField.MouseDown += pboxGameField_MouseDown;
					_pboxGameField.Paint += pboxGameField_Paint;
				}
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("MainMenu1")]
		private System.Windows.Forms.MainMenu _MainMenu1;
		internal virtual System.Windows.Forms.MainMenu MainMenu1
		{
			get { return _MainMenu1; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_MainMenu1 = value;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuFile")]
		private System.Windows.Forms.MenuItem _mnuFile;
		internal virtual System.Windows.Forms.MenuItem mnuFile
		{
			get { return _mnuFile; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_mnuFile = value;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuGame")]
		private System.Windows.Forms.MenuItem _mnuGame;
		internal virtual System.Windows.Forms.MenuItem mnuGame
		{
			get { return _mnuGame; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_mnuGame = value;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuTools")]
		private System.Windows.Forms.MenuItem _mnuTools;
		internal virtual System.Windows.Forms.MenuItem mnuTools
		{
			get { return _mnuTools; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_mnuTools = value;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuHelp")]
		private System.Windows.Forms.MenuItem _mnuHelp;
		internal virtual System.Windows.Forms.MenuItem mnuHelp
		{
			get { return _mnuHelp; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_mnuHelp = value;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuAbout")]
		private System.Windows.Forms.MenuItem _mnuAbout;
		/// <summary>
		/// Same pattern as pboxGameField: the Click handler moves from the old item to the new one,
		/// so each item fires its handler exactly once.
		/// </summary>
		internal virtual System.Windows.Forms.MenuItem mnuAbout
		{
			get { return _mnuAbout; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (this._mnuAbout != null)
					this._mnuAbout.Click -= this.mnuAbout_Click;
				
				_mnuAbout = value;
				if (this._mnuAbout != null)
					this._mnuAbout.Click += this.mnuAbout_Click;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuExit")]
		private System.Windows.Forms.MenuItem _mnuExit;
		internal virtual System.Windows.Forms.MenuItem mnuExit
		{
			get { return _mnuExit; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (this._mnuExit != null)
					this._mnuExit.Click -= this.mnuExit_Click;
				
				_mnuExit = value;
				if (this._mnuExit != null)
					this._mnuExit.Click += this.mnuExit_Click;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("StatusBar1")]
		private System.Windows.Forms.StatusBar _StatusBar1;
		/// <summary>
		/// A plain stored reference; no handlers hang off the status bar itself. Solver counts go
		/// to its sbpChanges panel.
		/// </summary>
		internal virtual System.Windows.Forms.StatusBar StatusBar1
		{
			get { return _StatusBar1; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_StatusBar1 = value;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuLoad")]
		private System.Windows.Forms.MenuItem _mnuLoad;
		internal virtual System.Windows.Forms.MenuItem mnuLoad
		{
			get { return _mnuLoad; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (this._mnuLoad != null)
					this._mnuLoad.Click -= this.mnuLoad_Click;
				
				_mnuLoad = value;
				if (this._mnuLoad != null)
					this._mnuLoad.Click += this.mnuLoad_Click;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuSaveSolution")]
		private System.Windows.Forms.MenuItem _mnuSaveSolution;
		internal virtual System.Windows.Forms.MenuItem mnuSaveSolution
		{
			get { return _mnuSaveSolution; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (this._mnuSaveSolution != null)
					this._mnuSaveSolution.Click -= this.mnuSaveSolution_Click;
				
				_mnuSaveSolution = value;
				if (this._mnuSaveSolution != null)
					this._mnuSaveSolution.Click += this.mnuSaveSolution_Click;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuSaveAs")]
		private System.Windows.Forms.MenuItem _mnuSaveAs;
		internal virtual System.Windows.Forms.MenuItem mnuSaveAs
		{
			get { return _mnuSaveAs; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (this._mnuSaveAs != null)
					this._mnuSaveAs.Click -= this.mnuSaveAs_Click;
				
				_mnuSaveAs = value;
				if (this._mnuSaveAs != null)
					this._mnuSaveAs.Click += this.mnuSaveAs_Click;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuEditMode")]
		private System.Windows.Forms.MenuItem _mnuEditMode;
		internal virtual System.Windows.Forms.MenuItem mnuEditMode
		{
			get { return _mnuEditMode; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (this._mnuEditMode != null)
					this._mnuEditMode.Click -= this.mnuEditMode_Click;
				
				_mnuEditMode = value;
				if (this._mnuEditMode != null)
					this._mnuEditMode.Click += this.mnuEditMode_Click;
			}
		}

		/// <summary>
		/// Holds the puzzle name. It is a field of the new-puzzle dialog, the default file name in
		/// the save dialogs, and the base file name for the quick save into the tasks folder.
		/// </summary>
		[System.Runtime.CompilerServices.AccessedThroughProperty("tboxName")]
		private System.Windows.Forms.TextBox _tboxName;
		internal virtual System.Windows.Forms.TextBox tboxName
		{
			get { return _tboxName; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_tboxName = value;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuLoadNew")]
		private System.Windows.Forms.MenuItem _mnuLoadNew;
		internal virtual System.Windows.Forms.MenuItem mnuLoadNew
		{
			get { return _mnuLoadNew; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (this._mnuLoadNew != null)
					this._mnuLoadNew.Click -= this.mnuLoadNew_Click;
				
				_mnuLoadNew = value;
				if (this._mnuLoadNew != null)
					this._mnuLoadNew.Click += this.mnuLoadNew_Click;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("MenuFileSep1")]
		private System.Windows.Forms.MenuItem _MenuFileSep1;
		internal virtual System.Windows.Forms.MenuItem MenuFileSep1
		{
			get { return _MenuFileSep1; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_MenuFileSep1 = value;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuFirstStep")]
		private System.Windows.Forms.MenuItem _mnuFirstStep;
		internal virtual System.Windows.Forms.MenuItem mnuFirstStep
		{
			get { return _mnuFirstStep; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (this._mnuFirstStep != null)
					this._mnuFirstStep.Click -= this.mnuFirstStep_Click;
				
				_mnuFirstStep = value;
				if (this._mnuFirstStep != null)
					this._mnuFirstStep.Click += this.mnuFirstStep_Click;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuFromBorders")]
		private System.Windows.Forms.MenuItem _mnuFromBorders;
		internal virtual System.Windows.Forms.MenuItem mnuFromBorders
		{
			get { return _mnuFromBorders; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (this._mnuFromBorders != null)
					this._mnuFromBorders.Click -= this.mnuFromBorders_Click;
				
				_mnuFromBorders = value;
				if (this._mnuFromBorders != null)
					this._mnuFromBorders.Click += this.mnuFromBorders_Click;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuPress")]
		private System.Windows.Forms.MenuItem _mnuPress;
		internal virtual System.Windows.Forms.MenuItem mnuPress
		{
			get { return _mnuPress; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (this._mnuPress != null)
					this._mnuPress.Click -= this.mnuPress_Click;
				
				_mnuPress = value;
				if (this._mnuPress != null)
					this._mnuPress.Click += this.mnuPress_Click;
			}
		}

		/// <summary>
		/// Shows "Изменений: N", where N is how many cells the last solver step changed. Loading a
		/// file or confirming a new puzzle resets it to 0.
		/// </summary>
		[System.Runtime.CompilerServices.AccessedThroughProperty("sbpChanges")]
		private System.Windows.Forms.StatusBarPanel _sbpChanges;
		internal virtual System.Windows.Forms.StatusBarPanel sbpChanges
		{
			get { return _sbpChanges; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_sbpChanges = value;
			}
		}

		/// <summary>
		/// The inline clue editor. Clicking a clue in edit mode moves it over that clue cell, and
		/// its text is parsed back into the clue arrays on the next click or on save.
		/// </summary>
		[System.Runtime.CompilerServices.AccessedThroughProperty("tboxEdit")]
		private System.Windows.Forms.TextBox _tboxEdit;
		internal virtual System.Windows.Forms.TextBox tboxEdit
		{
			get { return _tboxEdit; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_tboxEdit = value;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuNewSW")]
		private System.Windows.Forms.MenuItem _mnuNewSW;
		internal virtual System.Windows.Forms.MenuItem mnuNewSW
		{
			get { return _mnuNewSW; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (this._mnuNewSW != null)
					this._mnuNewSW.Click -= this.mnuNewSW_Click;
				
				_mnuNewSW = value;
				if (this._mnuNewSW != null)
					this._mnuNewSW.Click += this.mnuNewSW_Click;
			}
		}

		/// <summary>
		/// This box and the other three size boxes belong to the new-puzzle dialog. btnOK_Click
		/// parses them with int.TryParse.
		/// </summary>
		[System.Runtime.CompilerServices.AccessedThroughProperty("tboxHorSize")]
		private System.Windows.Forms.TextBox _tboxHorSize;
		internal virtual System.Windows.Forms.TextBox tboxHorSize
		{
			get { return _tboxHorSize; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_tboxHorSize = value;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("tboxVerSize")]
		private System.Windows.Forms.TextBox _tboxVerSize;
		internal virtual System.Windows.Forms.TextBox tboxVerSize
		{
			get { return _tboxVerSize; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_tboxVerSize = value;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("tboxHFigs")]
		private System.Windows.Forms.TextBox _tboxHFigs;
		internal virtual System.Windows.Forms.TextBox tboxHFigs
		{
			get { return _tboxHFigs; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_tboxHFigs = value;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("tboxVFigs")]
		private System.Windows.Forms.TextBox _tboxVFigs;
		internal virtual System.Windows.Forms.TextBox tboxVFigs
		{
			get { return _tboxVFigs; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_tboxVFigs = value;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("lblHorSize")]
		private System.Windows.Forms.Label _lblHorSize;
		internal virtual System.Windows.Forms.Label lblHorSize
		{
			get { return _lblHorSize; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_lblHorSize = value;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("lblVerSize")]
		private System.Windows.Forms.Label _lblVerSize;
		internal virtual System.Windows.Forms.Label lblVerSize
		{
			get { return _lblVerSize; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_lblVerSize = value;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("lblHFigs")]
		private System.Windows.Forms.Label _lblHFigs;
		internal virtual System.Windows.Forms.Label lblHFigs
		{
			get { return _lblHFigs; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_lblHFigs = value;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("lblVFigs")]
		private System.Windows.Forms.Label _lblVFigs;
		internal virtual System.Windows.Forms.Label lblVFigs
		{
			get { return _lblVFigs; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_lblVFigs = value;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("lblName")]
		private System.Windows.Forms.Label _lblName;
		internal virtual System.Windows.Forms.Label lblName
		{
			get { return _lblName; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_lblName = value;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("btnOK")]
		private System.Windows.Forms.Button _btnOK;
		internal virtual System.Windows.Forms.Button btnOK
		{
			get { return _btnOK; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (this._btnOK != null)
					this._btnOK.Click -= this.btnOK_Click;
				
				_btnOK = value;
				if (this._btnOK != null)
					this._btnOK.Click += this.btnOK_Click;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("btnCancel")]
		private System.Windows.Forms.Button _btnCancel;
		internal virtual System.Windows.Forms.Button btnCancel
		{
			get { return _btnCancel; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (this._btnCancel != null)
					this._btnCancel.Click -= this.btnCancel_Click;
				
				_btnCancel = value;
				if (this._btnCancel != null)
					this._btnCancel.Click += this.btnCancel_Click;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuSaveNewSW")]
		private System.Windows.Forms.MenuItem _mnuSaveNewSW;
		internal virtual System.Windows.Forms.MenuItem mnuSaveNewSW
		{
			get { return _mnuSaveNewSW; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (this._mnuSaveNewSW != null)
					this._mnuSaveNewSW.Click -= this.mnuSaveNewSW_Click;
				
				_mnuSaveNewSW = value;
				if (this._mnuSaveNewSW != null)
					this._mnuSaveNewSW.Click += this.mnuSaveNewSW_Click;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuToolSep1")]
		private System.Windows.Forms.MenuItem _mnuToolSep1;
		internal virtual System.Windows.Forms.MenuItem mnuToolSep1
		{
			get { return _mnuToolSep1; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_mnuToolSep1 = value;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuToolsSep2")]
		private System.Windows.Forms.MenuItem _mnuToolsSep2;
		internal virtual System.Windows.Forms.MenuItem mnuToolsSep2
		{
			get { return _mnuToolsSep2; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_mnuToolsSep2 = value;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuFromBordersOnField")]
		private System.Windows.Forms.MenuItem _mnuFromBordersOnField;
		internal virtual System.Windows.Forms.MenuItem mnuFromBordersOnField
		{
			get { return _mnuFromBordersOnField; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (this._mnuFromBordersOnField != null)
					this._mnuFromBordersOnField.Click -= this.mnuFromBordersOnField_Click;
				
				_mnuFromBordersOnField = value;
				if (this._mnuFromBordersOnField != null)
					this._mnuFromBordersOnField.Click += this.mnuFromBordersOnField_Click;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuBasic")]
		private System.Windows.Forms.MenuItem _mnuBasic;
		internal virtual System.Windows.Forms.MenuItem mnuBasic
		{
			get { return _mnuBasic; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (this._mnuBasic != null)
					this._mnuBasic.Click -= this.mnuBasic_Click;
				
				_mnuBasic = value;
				if (this._mnuBasic != null)
					this._mnuBasic.Click += this.mnuBasic_Click;
			}
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuHelpSep1")]
		private System.Windows.Forms.MenuItem _mnuHelpSep1;
		internal virtual System.Windows.Forms.MenuItem mnuHelpSep1
		{
			get { return _mnuHelpSep1; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_mnuHelpSep1 = value;
			}
		}

		#endregion // Controls declaration

		#region Windows Form Designer generated code
		
		/// <summary>
		/// Creates the controls and the four-menu bar. The new-puzzle dialog (labels, size boxes,
		/// OK and Cancel) starts hidden and overlays the same client area, so at start only the
		/// picture box and the status bar are visible. Each menu item's Index fixes its position
		/// inside its parent menu.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.pboxGameField = new System.Windows.Forms.PictureBox();
			this.MainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuFile = new System.Windows.Forms.MenuItem();
			this.mnuLoadNew = new System.Windows.Forms.MenuItem();
			this.mnuLoad = new System.Windows.Forms.MenuItem();
			this.mnuSaveSolution = new System.Windows.Forms.MenuItem();
			this.mnuSaveAs = new System.Windows.Forms.MenuItem();
			this.MenuFileSep1 = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.mnuGame = new System.Windows.Forms.MenuItem();
			this.mnuFirstStep = new System.Windows.Forms.MenuItem();
			this.mnuFromBorders = new System.Windows.Forms.MenuItem();
			this.mnuFromBordersOnField = new System.Windows.Forms.MenuItem();
			this.mnuPress = new System.Windows.Forms.MenuItem();
			this.mnuTools = new System.Windows.Forms.MenuItem();
			this.mnuNewSW = new System.Windows.Forms.MenuItem();
			this.mnuSaveNewSW = new System.Windows.Forms.MenuItem();
			this.mnuToolSep1 = new System.Windows.Forms.MenuItem();
			this.mnuEditMode = new System.Windows.Forms.MenuItem();
			this.mnuToolsSep2 = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.StatusBar1 = new System.Windows.Forms.StatusBar();
			this.sbpChanges = new System.Windows.Forms.StatusBarPanel();
			this.tboxName = new System.Windows.Forms.TextBox();
			this.tboxEdit = new System.Windows.Forms.TextBox();
			this.tboxHorSize = new System.Windows.Forms.TextBox();
			this.tboxVerSize = new System.Windows.Forms.TextBox();
			this.tboxHFigs = new System.Windows.Forms.TextBox();
			this.tboxVFigs = new System.Windows.Forms.TextBox();
			this.lblHorSize = new System.Windows.Forms.Label();
			this.lblVerSize = new System.Windows.Forms.Label();
			this.lblHFigs = new System.Windows.Forms.Label();
			this.lblVFigs = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.mnuBasic = new System.Windows.Forms.MenuItem();
			this.mnuHelpSep1 = new System.Windows.Forms.MenuItem();
			((System.ComponentModel.ISupportInitialize)(this.sbpChanges)).BeginInit();
			this.SuspendLayout();
			//
			//pboxGameField
			//
			this.pboxGameField.BackColor = System.Drawing.Color.DimGray;
			this.pboxGameField.Location = new System.Drawing.Point(4, 4);
			this.pboxGameField.Name = "pboxGameField";
			this.pboxGameField.Size = new System.Drawing.Size(256, 160);
			this.pboxGameField.TabIndex = 0;
			this.pboxGameField.TabStop = false;
			//
			//MainMenu1
			//
			this.MainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {this.mnuFile, this.mnuGame, this.mnuTools, this.mnuHelp});
			//
			//mnuFile
			//
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {this.mnuLoadNew, this.mnuLoad, this.mnuSaveSolution, this.mnuSaveAs, this.MenuFileSep1, this.mnuExit});
			this.mnuFile.Text = "Файл";
			//
			//mnuLoadNew
			//
			this.mnuLoadNew.Index = 0;
			this.mnuLoadNew.Text = "Загрузить новую";
			//
			//mnuLoad
			//
			this.mnuLoad.Index = 1;
			this.mnuLoad.Text = "Загрузить решение";
			//
			//mnuSaveSolution
			//
			this.mnuSaveSolution.Index = 2;
			this.mnuSaveSolution.Text = "Сохранить";
			//
			//mnuSaveAs
			//
			this.mnuSaveAs.Index = 3;
			this.mnuSaveAs.Text = "Сохранить как...";
			//
			//MenuFileSep1
			//
			this.MenuFileSep1.Index = 4;
			this.MenuFileSep1.Text = "-";
			//
			//mnuExit
			//
			this.mnuExit.Index = 5;
			this.mnuExit.Text = "Выход";
			//
			//mnuGame
			//
			this.mnuGame.Index = 1;
			this.mnuGame.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {this.mnuFirstStep, this.mnuFromBorders, this.mnuFromBordersOnField, this.mnuPress});
			this.mnuGame.Text = "Игра";
			//
			//mnuFirstStep
			//
			this.mnuFirstStep.Index = 0;
			this.mnuFirstStep.Text = "Первый шаг";
			//
			//mnuFromBorders
			//
			this.mnuFromBorders.Index = 1;
			this.mnuFromBorders.Text = "От краёв";
			//
			//mnuFromBordersOnField
			//
			this.mnuFromBordersOnField.Index = 2;
			this.mnuFromBordersOnField.Text = "От краёв по полю";
			//
			//mnuPress
			//
			this.mnuPress.Index = 3;
			this.mnuPress.Text = "Обжать";
			//
			//mnuTools
			//
			this.mnuTools.Index = 2;
			this.mnuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {this.mnuNewSW, this.mnuSaveNewSW, this.mnuToolSep1, this.mnuEditMode, this.mnuToolsSep2});
			this.mnuTools.Text = "Инструментарий";
			//
			//mnuNewSW
			//
			this.mnuNewSW.Index = 0;
			this.mnuNewSW.Text = "Создать новый сканворд";
			//
			//mnuSaveNewSW
			//
			this.mnuSaveNewSW.Index = 1;
			this.mnuSaveNewSW.Text = "Сохранить новый сканворд";
			//
			//mnuToolSep1
			//
			this.mnuToolSep1.Index = 2;
			this.mnuToolSep1.Text = "-";
			//
			//mnuEditMode
			//
			this.mnuEditMode.Index = 3;
			this.mnuEditMode.Text = "Редактирование";
			//
			//mnuToolsSep2
			//
			this.mnuToolsSep2.Index = 4;
			this.mnuToolsSep2.Text = "-";
			//
			//mnuHelp
			//
			this.mnuHelp.Index = 3;
			this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {this.mnuBasic, this.mnuHelpSep1, this.mnuAbout});
			this.mnuHelp.Text = "Помощь";
			//
			//mnuAbout
			//
			this.mnuAbout.Index = 2;
			this.mnuAbout.Text = "О программе";
			//
			//StatusBar1
			//
			this.StatusBar1.Location = new System.Drawing.Point(0, 129);
			this.StatusBar1.Name = "StatusBar1";
			this.StatusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {this.sbpChanges});
			this.StatusBar1.ShowPanels = true;
			this.StatusBar1.Size = new System.Drawing.Size(262, 22);
			this.StatusBar1.TabIndex = 1;
			this.StatusBar1.Text = "StatusBar1";
			//
			//sbpChanges
			//
			this.sbpChanges.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.sbpChanges.Text = "Изменений: 0";
			this.sbpChanges.Width = 150;
			//
			//tboxName
			//
			this.tboxName.Location = new System.Drawing.Point(152, 108);
			this.tboxName.Name = "tboxName";
			this.tboxName.Size = new System.Drawing.Size(92, 21);
			this.tboxName.TabIndex = 2;
			this.tboxName.Text = "Untitled";
			this.tboxName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tboxName.Visible = false;
			//
			//tboxEdit
			//
			this.tboxEdit.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
			this.tboxEdit.Location = new System.Drawing.Point(4, 4);
			this.tboxEdit.Name = "tboxEdit";
			this.tboxEdit.Size = new System.Drawing.Size(21, 21);
			this.tboxEdit.TabIndex = 3;
			this.tboxEdit.Text = "0";
			this.tboxEdit.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tboxEdit.Visible = false;
			//
			//tboxHorSize
			//
			this.tboxHorSize.Location = new System.Drawing.Point(152, 12);
			this.tboxHorSize.Name = "tboxHorSize";
			this.tboxHorSize.Size = new System.Drawing.Size(40, 21);
			this.tboxHorSize.TabIndex = 4;
			this.tboxHorSize.Text = "20";
			this.tboxHorSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tboxHorSize.Visible = false;
			//
			//tboxVerSize
			//
			this.tboxVerSize.Location = new System.Drawing.Point(152, 36);
			this.tboxVerSize.Name = "tboxVerSize";
			this.tboxVerSize.Size = new System.Drawing.Size(40, 21);
			this.tboxVerSize.TabIndex = 5;
			this.tboxVerSize.Text = "15";
			this.tboxVerSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tboxVerSize.Visible = false;
			//
			//tboxHFigs
			//
			this.tboxHFigs.Location = new System.Drawing.Point(152, 60);
			this.tboxHFigs.Name = "tboxHFigs";
			this.tboxHFigs.Size = new System.Drawing.Size(40, 21);
			this.tboxHFigs.TabIndex = 6;
			this.tboxHFigs.Text = "4";
			this.tboxHFigs.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tboxHFigs.Visible = false;
			//
			//tboxVFigs
			//
			this.tboxVFigs.Location = new System.Drawing.Point(152, 84);
			this.tboxVFigs.Name = "tboxVFigs";
			this.tboxVFigs.Size = new System.Drawing.Size(40, 21);
			this.tboxVFigs.TabIndex = 7;
			this.tboxVFigs.Text = "3";
			this.tboxVFigs.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tboxVFigs.Visible = false;
			//
			//lblHorSize
			//
			this.lblHorSize.ForeColor = System.Drawing.Color.Yellow;
			this.lblHorSize.Location = new System.Drawing.Point(52, 12);
			this.lblHorSize.Name = "lblHorSize";
			this.lblHorSize.TabIndex = 8;
			this.lblHorSize.Text = "Размер по гор.:";
			this.lblHorSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblHorSize.Visible = false;
			//
			//lblVerSize
			//
			this.lblVerSize.ForeColor = System.Drawing.Color.Yellow;
			this.lblVerSize.Location = new System.Drawing.Point(52, 36);
			this.lblVerSize.Name = "lblVerSize";
			this.lblVerSize.TabIndex = 9;
			this.lblVerSize.Text = "Размер по верт.:";
			this.lblVerSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblVerSize.Visible = false;
			//
			//lblHFigs
			//
			this.lblHFigs.ForeColor = System.Drawing.Color.Yellow;
			this.lblHFigs.Location = new System.Drawing.Point(52, 60);
			this.lblHFigs.Name = "lblHFigs";
			this.lblHFigs.TabIndex = 10;
			this.lblHFigs.Text = "Фигур по гор.:";
			this.lblHFigs.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblHFigs.Visible = false;
			//
			//lblVFigs
			//
			this.lblVFigs.ForeColor = System.Drawing.Color.Yellow;
			this.lblVFigs.Location = new System.Drawing.Point(52, 84);
			this.lblVFigs.Name = "lblVFigs";
			this.lblVFigs.TabIndex = 11;
			this.lblVFigs.Text = "Фигур по верт.:";
			this.lblVFigs.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblVFigs.Visible = false;
			//
			//lblName
			//
			this.lblName.ForeColor = System.Drawing.Color.Yellow;
			this.lblName.Location = new System.Drawing.Point(52, 108);
			this.lblName.Name = "lblName";
			this.lblName.TabIndex = 12;
			this.lblName.Text = "Название:";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblName.Visible = false;
			//
			//btnOK
			//
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(56, 136);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 13;
			this.btnOK.Text = "OK";
			this.btnOK.Visible = false;
			//
			//btnCancel
			//
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(152, 136);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 14;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Visible = false;
			//
			//mnuBasic
			//
			this.mnuBasic.Index = 0;
			this.mnuBasic.Text = "Основы";
			//
			//mnuHelpSep1
			//
			this.mnuHelpSep1.Index = 1;
			this.mnuHelpSep1.Text = "-";
			//
			//Form1
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.BackColor = System.Drawing.Color.Green;
			this.ClientSize = new System.Drawing.Size(262, 151);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblVFigs);
			this.Controls.Add(this.lblHFigs);
			this.Controls.Add(this.lblVerSize);
			this.Controls.Add(this.lblHorSize);
			this.Controls.Add(this.tboxVFigs);
			this.Controls.Add(this.tboxHFigs);
			this.Controls.Add(this.tboxVerSize);
			this.Controls.Add(this.tboxHorSize);
			this.Controls.Add(this.tboxEdit);
			this.Controls.Add(this.tboxName);
			this.Controls.Add(this.StatusBar1);
			this.Controls.Add(this.pboxGameField);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Menu = this.MainMenu1;
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Японский сканворд";
			((System.ComponentModel.ISupportInitialize)(this.sbpChanges)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion		
		
		/// <summary>
		/// WinForms needs a single-threaded apartment on the UI thread for clipboard, dialogs and
		/// OLE, hence STAThread.
		/// </summary>
		[STAThread()]public static void Main()
		{
			// Must be called before the first window is created, or the controls keep the classic
			// look.
			Application.EnableVisualStyles();
			Application.Run(new Form1());
		}

		
		// ===============================================
		// System code (programming hell)
		// ===============================================
		
		#region Declarations
		
		int intCellSize; //Размер клетки игрового поля
		/// <summary>
		/// Number of field columns. It is the first index of intGameField and intVerFigs.
		/// </summary>
		int intHSize; //Горизонтальный размер игрового поля
		/// <summary>
		/// Number of field rows. It is the second index of intGameField and intHorFigs.
		/// </summary>
		int intVSize; //Вертикальный размер игрового поля
		/// <summary>
		/// Number of clue slots per row, which is also the width in cells of the clue area left of
		/// the field.
		/// </summary>
		int intHFigs; //Фигур по горизонтальной линии
		/// <summary>
		/// Number of clue slots per column, which is also the height in cells of the clue area
		/// above the field.
		/// </summary>
		int intVFigs; //Фигур по вертикальной линии
		/// <summary>
		/// Indexed [slot, row]. Slots run from the outer edge toward the field, and 0 means an
		/// empty slot. CheckSolution and the solvers assume the nonzero clues sit in the lowest
		/// slots with no gaps; mnuSaveNewSW packs them that way.
		/// </summary>
		int[,] intHorFigs; //Фигуры по горизонтали
		/// <summary>
		/// Indexed [column, slot], with the same zero and packing rules as intHorFigs.
		/// </summary>
		int[,] intVerFigs; //Фигуры по вертикали
		/// <summary>
		/// Indexed [column, row]. ResizeArrays resets every cell to 0, and CheckSolution treats any
		/// 0 cell as unsolved.
		/// </summary>
		int[,] intGameField; //Игровое поле (2 -черное, 1 - белое, 0 - серое)
		/// <summary>
		/// The last left-clicked field cell, kept as a pair with intRowOld. A Shift+click fills
		/// from this anchor cell, copying its value, and then moves the anchor.
		/// </summary>
		int intColOld; //Для определения горизонтального сканируемого отрезка
		int intRowOld; //Для определения вертикального сканируемого отрезка
		/// <summary>
		/// Negative offsets into the clue areas. A column in −intHFigs..−1 maps to slot
		/// intHFigs+col; a row in −intVFigs..−1 maps to slot intVFigs+row. The pair (−intHFigs,
		/// −intVFigs) is the top-left corner cell, which no clue uses, so it marks that no editor
		/// is open.
		/// </summary>
		int intColEdit; //Столбец, в котором находится ячейка активного ввода фигур
		int intRowEdit; //Строка, в которой находится ячейка активного ввода фигур
		/// <summary>
		/// Set only by CheckSolution. 0 means every line matches its clues; a field that still has
		/// grey cells always gives 1.
		/// </summary>
		int intNumErrors; //Номер ошибки
		Pen penBlack;
		Pen penRed;
		SolidBrush brshWhite;
		SolidBrush brshDarkGray;
		SolidBrush brshSilver;
		SolidBrush brshBlack;
		SolidBrush brshGainsboro;
		/// <summary>
		/// Holds the full executable path including its file name. mnuSaveSolution cuts it at the
		/// last directory separator to get the folder.
		/// </summary>
		string strWorkingPath; //Текущая директория
		/// <summary>
		/// Set on any key-down that carries the Shift modifier and cleared on any key-up, so
		/// releasing any other key also clears it.
		/// </summary>
		bool boolShiftPressed; //Нажата ли клавиша Shift
		/// <summary>
		/// Same shape as intHorFigs. Set by a click on a left clue outside edit mode; Paint then
		/// strikes that clue through with a red diagonal.
		/// </summary>
		bool[,] bHFigsMarked; //Зачеркиваем или нет фигуру по горизонтали
		/// <summary>
		/// Same shape as intVerFigs; it strikes through top clues in the same way.
		/// </summary>
		bool[,] bVFigsMarked; //Зачеркиваем или нет фигуру по вертикали
		System.Drawing.Font JWFont; //Шрифт для японского сканворда
		System.Drawing.Font JWFont7; //Мелкий шрифт для японского сканворда
		System.Windows.Forms.ToolTip SizeToolTip;

		#endregion // System code declarations

		#region Event handlers (program launch)

		//Инициализация переменных
		private void Form1_Load(object sender, System.EventArgs e)
		{
			// Outer size is cells times cell size plus borders. With the defaults from InitVars:
			// 13·(4+20)+1+14 = 327 wide and 13·(3+15)+1+82 = 317 high. The extra 82 covers the
			// caption, menu and status bar. Setting the size raises Resize, which then fits the
			// picture box.
			Width = intCellSize * (intHFigs + intHSize) + 1 + 14; //Т.к. граница 2 пункса
			Height = intCellSize * (intVFigs + intVSize) + 1 + 82; //Плюс обводка игрового поля
			SizeToolTip.SetToolTip(pboxGameField, "Правая кнопка вычисляет размеры!");
		}

		/// <summary>
		/// Keeps the picture box inset 4 pixels from the top and left edges. Subtracting 8 from the
		/// width leaves 4 pixels on each side, and subtracting 30 from the height leaves room for
		/// the 22-pixel status bar.
		/// </summary>
		private void Form1_Resize(object sender, System.EventArgs e)
		{
			pboxGameField.Top = 4;
			pboxGameField.Left = 4;
			pboxGameField.Height = ClientSize.Height - 30;
			pboxGameField.Width = ClientSize.Width - 8;
		}

		/// <summary>
		/// Runs once from the constructor after InitializeComponent. It sets the default 20×15
		/// field with 4 and 3 clue slots, then allocates the arrays; the size fields must be set
		/// before ResizeArrays reads them.
		/// </summary>
		private void InitVars()
		{
			intCellSize = 13; //Размер клетки игрового поля
			intHFigs = 4; //Фигур по горизонтальной линии
			intVFigs = 3; //Фигур по вертикальной линии
			intHSize = 20; //Горизонтальный размер игрового поля
			intVSize = 15; //Вертикальный размер игрового поля
			penBlack = new Pen(System.Drawing.Color.Black);
			// The width of 2 makes the strike-through diagonals stand out over the clue digits.
			penRed = new Pen(System.Drawing.Color.Red, 2);
			brshWhite = new SolidBrush(System.Drawing.Color.White);
			brshDarkGray = new SolidBrush(System.Drawing.Color.DarkGray);
			brshSilver = new SolidBrush(System.Drawing.Color.Silver);
			brshBlack = new SolidBrush(System.Drawing.Color.Black);
			brshGainsboro = new SolidBrush(System.Drawing.Color.Gainsboro);
			boolShiftPressed = false;
			
			// Allocates the arrays from the sizes set just above and parks the clue editor on its
			// no-editor value.
			ResizeArrays(); //Изменяем размерности массивов
			strWorkingPath = Application.ExecutablePath; //Текущая директория
		}

		#endregion // Event handlers (program launch)

		#region System

		//Изменение размерностей массивов
		private void ResizeArrays()
		{
			// A fresh allocation clears all state: every cell becomes grey, every clue 0 and every
			// mark false. Loaders therefore call this after reading the four sizes and before
			// reading any clues, and btnOK_Click calls it after committing the new sizes.
			intHorFigs = new int[intHFigs, intVSize]; //Фигуры по горизонтали
			intVerFigs = new int[intHSize, intVFigs]; //Фигуры по вертикали
			intGameField = new int[intHSize, intVSize]; //Игровое поле
			bHFigsMarked = new bool[intHFigs, intVSize];
			bVFigsMarked = new bool[intHSize, intVFigs];
			// Resets the clue editor position to the top-left corner cell, which means no edit is
			// pending, so the next click does not write tboxEdit text into a slot.
			intColEdit = 0 - intHFigs; //Столбец, в котором находится ячейка активного ввода фигур
			intRowEdit = 0 - intVFigs; //Строка, в которой находится ячейка активного ввода фигур
		}

		/// <summary>
		/// Sets intNumErrors by comparing every row and every column with its clues. The check runs
		/// only once no cell is grey. Each line is scanned as a two-state machine (1 outside a run,
		/// 2 inside), m holds the current run length and wcount the index of the clue slot it is
		/// compared against.
		/// </summary>
		private void CheckSolution()
		{
			int intSumEmptyCells = 0;
			int i, j;
			int m = 0;
			for (i = 0; i < intHSize; i++)
			{
				for (j = 0; j < intVSize; j++)
				{
					// Any grey cell anywhere sends the method to the else branch, which reports
					// the field as unsolved without comparing runs.
					if (intGameField[i, j] == 0)
						intSumEmptyCells++;
				}
			}
			
			if (intSumEmptyCells == 0)
			{
				intNumErrors = 0;
				for (j = 0; j < intVSize; j++)
				{
					// Worked row with intHFigs = 4, clues [2,1,0,0] and cells B B W B: the first
					// run of 2 ends at the white cell and matches slot 0; the run of 1 is still
					// open at the end of the row and matches slot 1 in the tail check; wcount ends
					// at 2 and slot 2 is 0, so the row adds no errors.
					int state = 1;
					int wcount = 0;
					for (i = 0; i < intHSize; i++)
					{
						if (intGameField[i, j] == 2)
						{
							if (state == 1)
							{
								m = 1;
								state = 2;
							}
							else
								m++;
						}
						else
						{
							if (state == 2)
							{
								// More runs than clue slots counts as an error, and the slot array
								// is not indexed past its end.
								if (wcount > intHFigs - 1)
									intNumErrors++;
								else
								{
									// A run is compared with the clue in slot wcount, so clues
									// must be packed into the lowest slots, or a gap slot holding
									// 0 will fail to match a real run.
									if (m != intHorFigs[wcount, j])
										intNumErrors++;
								}
								wcount++;
								state = 1;
							}
						}
					}
					// A run that reaches the last cell of the row never meets a non-black cell, so
					// it is flushed here with the same rules.
					if (state == 2)
					{
						if (wcount > intHFigs - 1)
							intNumErrors++;
						else
						{
							if (m != intHorFigs[wcount, j])
								intNumErrors++;
						}
						wcount++;
					}
					// After the scan, a nonzero clue in the next unused slot means the row has
					// fewer runs than clues. This adds one error however many clues are missing.
					if (wcount < intHFigs && intHorFigs[wcount, j] != 0)
						intNumErrors++; //Не все фигуры строки нарисованы
				}
				// Columns get the same state machine, walking down rows and comparing with
				// intVerFigs[column, slot].
				for (i = 0; i < intHSize; i++)
				{
					int state = 1;
					int wcount = 0;
					for (j = 0; j < intVSize; j++)
					{
						if (intGameField[i, j] == 2)
						{
							if (state == 1)
							{
								m = 1;
								state = 2;
							}
							else
								m++;
						}
						else
						{
							if (state == 2)
							{
								if (wcount > intVFigs - 1)
									intNumErrors++;
								else
								{
									if (m != intVerFigs[i, wcount])
										intNumErrors++;
								}
								wcount++;
								state = 1;
							}
						}
					}
					if (state == 2)
					{
						if (wcount > intVFigs - 1)
							intNumErrors++;
						else
						{
							if (m != intVerFigs[i, wcount])
								intNumErrors++;
						}
						wcount++;
					}
					if (wcount < intVFigs && intVerFigs[i, wcount] != 0)
						intNumErrors++; //Не все фигуры столбца нарисованы
				}
			}
			else
			{
				// A single nominal error is enough, because callers only test the value for zero.
				intNumErrors = 1;
			}
		}

		#endregion // System

		#region Event handlers (all controls)

		/// <summary>
		/// Redraws everything from the arrays. Clue-area backgrounds and strikes come first, then
		/// the blank corner, then the field cells, then the border and the 5-cell guide lines, and
		/// the digits last so that nothing covers them. Each cell is filled 1 pixel in from its
		/// corner and 1 pixel short, so the DimGray background shows through as 1-pixel grid lines.
		/// </summary>
		private void pboxGameField_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			int i;
			int j;
			int jj;
			int x;
			int xx;
			int y;
			int yy;
			
			// The top clue area covers columns intHFigs..intHFigs+intHSize−1 and rows
			// 0..intVFigs−1 of the whole grid; i−intHFigs turns the grid column back into a field
			// column.
			for (i = intHFigs; i <= intHFigs + intHSize - 1; i++)
			{
				for (xx = 0; xx <= intVFigs - 1; xx++)
				{
					e.Graphics.FillRectangle(brshWhite, intCellSize * i + 1, intCellSize * xx + 1, intCellSize - 1, intCellSize - 1);
					// Strike marks are hidden in edit mode, so the clues being edited stay
					// readable.
					if (bVFigsMarked[i - intHFigs, xx] && !mnuEditMode.Checked)
					{
						// The diagonal runs from the cell's top-left corner to its bottom-right
						// corner.
						e.Graphics.DrawLine(penRed, intCellSize * i, intCellSize * xx, intCellSize + intCellSize * i - 1, intCellSize + intCellSize * xx - 1);
					}
				}
			}
				
			// The left clue area covers columns 0..intHFigs−1 and rows intVFigs onward of the
			// whole grid.
			for (i = 0; i <= intHFigs - 1; i++)
			{
				for (yy = intVFigs; yy <= intVFigs + intVSize - 1; yy++)
				{
					e.Graphics.FillRectangle(brshWhite, intCellSize * i + 1, intCellSize * yy + 1, intCellSize - 1, intCellSize - 1);
					if (bHFigsMarked[i, yy - intVFigs] && !mnuEditMode.Checked)
					{
						e.Graphics.DrawLine(penRed, intCellSize * i, intCellSize * yy, intCellSize + intCellSize * i - 1, intCellSize + intCellSize * yy - 1);
					}
				}
			}
			
			// The top-left corner, which holds no clues, is cleared in one rectangle.
			e.Graphics.FillRectangle(brshWhite, 1, 1, intCellSize * intHFigs - 1, intCellSize * intVFigs - 1);
			
			for (i = 0; i <= intHSize - 1; i++)
			{
				// j and jj are the indexes of the 5-cell block that holds the cell. Grey cells
				// alternate between DarkGray and Silver by the parity of j+jj, which gives a
				// checkerboard of 5×5 blocks. Example: column 7 and row 2 give j=1, jj=0 and an
				// odd sum, so the cell is Silver.
				j = (int) Math.Round(Conversion.Int(i / 5.0));
				for (xx = 0; xx <= intVSize - 1; xx++)
				{
					jj = (int) Math.Round(Conversion.Int(xx / 5.0));
					switch (intGameField[i, xx])
					{
						case 0:
							// Comparing with twice the floor of half the sum tests for an even
							// sum.
							if (j + jj == 2.0 * Conversion.Int((j + jj) / 2.0))
							{
								e.Graphics.FillRectangle(brshDarkGray, intCellSize * (intHFigs + i) + 1, intCellSize * (intVFigs + xx) + 1, intCellSize - 1, intCellSize - 1);
							}
							else
							{
								e.Graphics.FillRectangle(brshSilver, intCellSize * (intHFigs + i) + 1, intCellSize * (intVFigs + xx) + 1, intCellSize - 1, intCellSize - 1);
							}
							break;
						case 1:
							e.Graphics.FillRectangle(brshWhite, intCellSize * (intHFigs + i) + 1, intCellSize * (intVFigs + xx) + 1, intCellSize - 1, intCellSize - 1);
							break;
						case 2:
							e.Graphics.FillRectangle(brshBlack, intCellSize * (intHFigs + i) + 1, intCellSize * (intVFigs + xx) + 1, intCellSize - 1, intCellSize - 1);
							break;
						default:
							break;
					}
				}
			}

			// These four lines draw the outer frame around clue areas and field together.
			e.Graphics.DrawLine(penBlack, 0, 0, intCellSize * (intHFigs + intHSize), 0);
			e.Graphics.DrawLine(penBlack, 0, 0, 0, intCellSize * (intVFigs + intVSize));
			e.Graphics.DrawLine(penBlack, 0, intCellSize * (intVFigs + intVSize), intCellSize * (intHFigs + intHSize), intCellSize * (intVFigs + intVSize));
			e.Graphics.DrawLine(penBlack, intCellSize * (intHFigs + intHSize), 0, intCellSize * (intHFigs + intHSize), intCellSize * (intVFigs + intVSize));
				
			// Vertical guides every 5 field columns across the top clue area only. With intHSize =
			// 20 they fall at field columns 0, 5, 10, 15 and 20.
			for (i = 0; i <= intHSize; i += 5)
			{
				e.Graphics.DrawLine(penBlack, intCellSize * (intHFigs + i), 0, intCellSize * (intHFigs + i), intCellSize * intVFigs);
			}
			// Horizontal guides every 5 field rows across the left clue area.
			for (yy = 0; yy <= intVSize; yy += 5)
			{
				e.Graphics.DrawLine(penBlack, 0, intCellSize * (intVFigs + yy), intCellSize * intHFigs, intCellSize * (intVFigs + yy));
			}
			// Guides inside the left clue area are counted from its right edge toward the window
			// edge, so they line up with the clue digits, which are right-aligned against the
			// field.
			for (i = 0; i <= intHFigs; i += 5)
			{
				e.Graphics.DrawLine(penBlack, intCellSize * (intHFigs - i), intCellSize * intVFigs, intCellSize * (intHFigs - i), intCellSize * (intVFigs + intVSize));
			}
			// Guides inside the top clue area are counted upward from its bottom edge, for the
			// same reason.
			for (yy = 0; yy <= intVFigs; yy += 5)
			{
				e.Graphics.DrawLine(penBlack, intCellSize * intHFigs, intCellSize * (intVFigs - yy), intCellSize * (intHFigs + intHSize), intCellSize * (intVFigs - yy));
			}
			// Edit mode prints every slot at its own position, zeros included, so the user sees
			// and clicks on the raw array that tboxEdit writes into.
			if (mnuEditMode.Checked)
			{
				for (i = 0; i <= intHFigs - 1; i++)
				{
					for (xx = 0; xx <= intVSize - 1; xx++)
					{
						// Single digits start 2 pixels into the cell. Two-digit numbers start 1
						// pixel before it so that both digits fit in the cell width.
						if (intHorFigs[i, xx] < 10)
						{
							e.Graphics.DrawString(StringType.FromInteger(intHorFigs[i, xx]), JWFont, brshBlack, 2 + intCellSize * i, 0 + intCellSize * (intVFigs + xx));
						}
						else
						{
							e.Graphics.DrawString(StringType.FromInteger(intHorFigs[i, xx]), JWFont, brshBlack, -1 + intCellSize * i, 0 + intCellSize * (intVFigs + xx));
						}
					}
				}
				
				for (i = 0; i <= intHSize - 1; i++)
				{
					for (yy = 0; yy <= intVFigs - 1; yy++)
					{
						if (intVerFigs[i, yy] < 10)
						{
							e.Graphics.DrawString(StringType.FromInteger(intVerFigs[i, yy]), JWFont, brshBlack, 2 + intCellSize * (intHFigs + i), 0 + intCellSize * yy);
						}
						else
						{
							e.Graphics.DrawString(StringType.FromInteger(intVerFigs[i, yy]), JWFont, brshBlack, -1 + intCellSize * (intHFigs + i), 0 + intCellSize * yy);
						}
					}
				}

			}
			else
			{
				// Play mode shows only positive clues. Fields taller than 45 rows use 11-pixel
				// cells (set by the loaders and btnOK_Click), so the 7-point font is used there.
				if (intVSize > 45)
				{
					for (xx = 0; xx <= intVSize - 1; xx++)
					{
						// Slots are walked from last to first, and each positive clue is drawn one
						// cell further left, so clues end up right-aligned against the field and
						// empty slots disappear. Example, intHFigs = 4 and a row [3,1,0,0]: slots
						// 3 and 2 are skipped, 1 is drawn at cell 3 and 3 is drawn at cell 2.
						x = intHFigs - 1;
						for (i = intHFigs - 1; i >= 0; i--)
						{
							if (intHorFigs[i, xx] > 0)
							{
								if (intHorFigs[i, xx] < 10)
								{
									e.Graphics.DrawString(StringType.FromInteger(intHorFigs[i, xx]), JWFont7, brshBlack, 2 + intCellSize * x, 0 + intCellSize * (xx + intVFigs));
								}
								else
								{
									e.Graphics.DrawString(StringType.FromInteger(intHorFigs[i, xx]), JWFont7, brshBlack, -1 + intCellSize * x, 0 + intCellSize * (xx + intVFigs));
								}
								x = x - 1;
							}
						}
					}
					
					for (i = 0; i <= intHSize - 1; i++)
					{
						// Top clues are packed the same way, downward against the field, so the
						// last nonzero slot sits directly above the field.
						y = intVFigs - 1;
						for (yy = intVFigs - 1; yy >= 0; yy--)
						{
							if (intVerFigs[i, yy] > 0)
							{
								if (intVerFigs[i, yy] < 10)
								{
									e.Graphics.DrawString(StringType.FromInteger(intVerFigs[i, yy]), JWFont7, brshBlack, 2 + intCellSize * (intHFigs + i), 0 + intCellSize * y);
								}
								else
								{
									e.Graphics.DrawString(StringType.FromInteger(intVerFigs[i, yy]), JWFont7, brshBlack, -1 + intCellSize * (intHFigs + i), 0 + intCellSize * y);
								}
								y = y - 1;
							}
						}
					}
				}
				else
				{
					// Same right and bottom alignment as above, with the 8-point font for normal
					// field heights.
					for (xx = 0; xx <= intVSize - 1; xx++)
					{
						x = intHFigs - 1;
						for (i = intHFigs - 1; i >= 0; i--)
						{
							if (intHorFigs[i, xx] > 0)
							{
								if (intHorFigs[i, xx] < 10)
								{
									e.Graphics.DrawString(StringType.FromInteger(intHorFigs[i, xx]), JWFont, brshBlack, 2 + intCellSize * x, 0 + intCellSize * (xx + intVFigs));
								}
								else
								{
									e.Graphics.DrawString(StringType.FromInteger(intHorFigs[i, xx]), JWFont, brshBlack, -1 + intCellSize * x, 0 + intCellSize * (xx + intVFigs));
								}
								x = x - 1;
							}
						}
					}
					
					for (i = 0; i <= intHSize - 1; i++)
					{
						y = intVFigs - 1;
						for (yy = intVFigs - 1; yy >= 0; yy--)
						{
							if (intVerFigs[i, yy] > 0)
							{
								if (intVerFigs[i, yy] < 10)
								{
									e.Graphics.DrawString(StringType.FromInteger(intVerFigs[i, yy]), JWFont, brshBlack, 2 + intCellSize * (intHFigs + i), 0 + intCellSize * y);
								}
								else
								{
									e.Graphics.DrawString(StringType.FromInteger(intVerFigs[i, yy]), JWFont, brshBlack, -1 + intCellSize * (intHFigs + i), 0 + intCellSize * y);
								}
								y = y - 1;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Only sets the flag; Form1_KeyUp clears it on the next key release.
		/// </summary>
		private void Form1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.Shift)
			{
				boolShiftPressed = true;
			}
		}

		private void Form1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			boolShiftPressed = false;
		}

		/// <summary>
		/// Left clicks edit cells or clues and then re-check the solution. Right clicks measure the
		/// same-coloured run through the clicked cell. The mouse position is first turned into
		/// field coordinates, where negative values fall in a clue area.
		/// </summary>
		private void pboxGameField_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Floor of pixel over cell size, minus the clue width. Example, cell size 13 and
			// intHFigs = 4: X = 30 gives 2 − 4 = −2 (left clue slot 2), and X = 60 gives 4 − 4 = 0
			// (field column 0).
			int intCol = (int) Math.Round(Conversion.Int((double) e.X / intCellSize) - intHFigs);
			int i;
			int j;
			int intRow = (int) Math.Round(Conversion.Int((double) e.Y / intCellSize) - intVFigs);

			// Whatever button is pressed, an open clue editor is committed first, so an edit is
			// never lost when the user clicks elsewhere. int.TryParse writes 0 into the slot when
			// the text is not a number.
			if (0 - intHFigs != intColEdit || 0 - intVFigs != intRowEdit)
			{
				// A negative column means the editor sits in the left clue area, at slot
				// intHFigs+intColEdit of row intRowEdit; a negative row means the top area, at
				// column intColEdit and slot intVFigs+intRowEdit.
				if (intColEdit < 0)
					int.TryParse(tboxEdit.Text, out intHorFigs[intHFigs + intColEdit, intRowEdit]); //Пусто или не число - 0
				if (intRowEdit < 0)
					int.TryParse(tboxEdit.Text, out intVerFigs[intColEdit, intVFigs + intRowEdit]);
			}

			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// The four bounds checks keep the click inside the field, so clicks on the clue
				// areas or on the strip below the field never index intGameField.
				if (intCol >= 0 && intRow >= 0 && intCol < intHSize && intRow < intVSize)
				{
					// With Shift held, clicking in the anchor's column or row copies the anchor
					// cell's value along the straight segment between the two clicks, in either
					// direction. Example: anchor (3,2) is white and the Shift+click lands on
					// (3,6), so rows 2..6 of column 3 become white. A click off both lines only
					// moves the anchor.
					if (boolShiftPressed)
					{
						if (intCol == intColOld)
						{
							if (intRow > intRowOld)
							{
								for (i = intRowOld; i <= intRow; i++)
								{
									intGameField[intCol, i] = intGameField[intColOld, intRowOld];
								}
							}
							else
							{
								for (i = intRow; i <= intRowOld; i++)
								{
									intGameField[intCol, i] = intGameField[intColOld, intRowOld];
								}
							}
						}
						if (intRow == intRowOld)
						{
							if (intCol > intColOld)
							{
								for (j = intColOld; j <= intCol; j++)
								{
									intGameField[j, intRow] = intGameField[intColOld, intRowOld];
								}
							}
							else
							{
								for (j = intCol; j <= intColOld; j++)
								{
									intGameField[j, intRow] = intGameField[intColOld, intRowOld];
								}
							}
						}
						intColOld = intCol;
						intRowOld = intRow;
					}
					else
					{
						// A plain click cycles the cell grey → white → black → grey (0 → 1 → 2 →
						// 0).
						intGameField[intCol, intRow] = intGameField[intCol, intRow] + 1;
						if (intGameField[intCol, intRow] > 2)
							intGameField[intCol, intRow] = 0;
						intColOld = intCol;
						intRowOld = intRow;
					}

				}
				else
				{
					// Clicks outside the field do nothing while Shift is held.
					if (!boolShiftPressed)
					{
						// The top-left corner closes the editor in edit mode. Its text was already
						// committed above, so resetting to the no-editor value only stops it from
						// being written again.
						if (intCol < 0 && intRow < 0)
						{
							if (mnuEditMode.Checked)
							{
								tboxEdit.Visible = false;
								tboxEdit.Top = 4;
								tboxEdit.Left = 4;
								intColEdit = 0 - intHFigs;
								intRowEdit = 0 - intVFigs;
							}
						}
						else
						{
							// In edit mode a left-clue click moves tboxEdit onto that cell and
							// loads the slot's value. Outside edit mode the same click toggles the
							// clue's strike mark.
							if (intCol < 0)
							{
								if (mnuEditMode.Checked)
								{
									tboxEdit.Visible = true;
									// The box is placed 1 pixel inside the clicked clue cell,
									// matching where Paint fills the cell.
									tboxEdit.Top = intCellSize * (intRow + intVFigs) + 1;
									tboxEdit.Left = intCellSize * (intCol + intHFigs) + 1;
									tboxEdit.Text = StringType.FromInteger(intHorFigs[intHFigs + intCol, intRow]);
									// Focus and SelectAll let typing replace the old number at
									// once.
									tboxEdit.Focus();
									tboxEdit.SelectAll();
									// Remembers which slot the editor belongs to, so the commit at
									// the start of the next click writes to it.
									intColEdit = intCol;
									intRowEdit = intRow;
								}
								else
								{
									bHFigsMarked[intCol + intHFigs, intRow] = !bHFigsMarked[intCol + intHFigs, intRow];
								}
							}
							// Top clue area: column intCol, slot intVFigs+intRow, handled the same
							// way as the left area.
							if (intRow < 0)
							{
								if (mnuEditMode.Checked)
								{
									tboxEdit.Visible = true;
									tboxEdit.Top = intCellSize * (intRow + intVFigs) + 1;
									tboxEdit.Left = intCellSize * (intCol + intHFigs) + 1;
									tboxEdit.Text = StringType.FromInteger(intVerFigs[intCol, intVFigs + intRow]);
									tboxEdit.Focus();
									tboxEdit.SelectAll();
									intColEdit = intCol;
									intRowEdit = intRow;
								}
								else
								{
									bVFigsMarked[intCol, intRow + intVFigs] = !bVFigsMarked[intCol, intRow + intVFigs];
								}
							}
						}
					}
				}
				// Hides the size tooltip from an earlier right click, since the cells it measured
				// may have changed.
				SizeToolTip.Active = false;
				// The check and the repaint follow every left click, clue edits included. The
				// success message is limited to clicks inside the field, so editing clues on a
				// solved field does not show it.
				CheckSolution(); //Проверяем правильность решения
				pboxGameField.Invalidate();
				//Сообщение, если решено
				if (intNumErrors == 0 && intCol >= 0 && intRow >= 0)
					MessageBox.Show("Решено! Поздравляю!", "Ура!!!", MessageBoxButtons.OK, MessageBoxIcon.None);
			}
			// Shows in the tooltip how long the horizontal and vertical runs of the clicked cell's
			// colour are.
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				if (intCol >= 0 && intRow >= 0 && intCol < intHSize && intRow < intVSize)
				{
					int wLength;
					int hLength;
					
					// Pixel offset into the field. All values here are non-negative, so integer
					// division gives the field column directly.
					int intFieldX = e.X - intHFigs * intCellSize;
					int intFieldY = e.Y - intVFigs * intCellSize;
					i = intFieldX / intCellSize;
					j = intFieldY / intCellSize;
					int targetColor = intGameField[i, j];
					
					wLength = 0;
					hLength = 0;
					
					// Counts matching cells to the right, starting with the clicked cell itself.
					for (
						i = intFieldX / intCellSize;
						i < intHSize;
						i++
					)
					{
						if (intGameField[i, j] == targetColor)
						{
							wLength++;
						}
						else
						{
							break;
						}
					}
					intFieldX = e.X - intHFigs * intCellSize;
					// Counts matching cells to the left, again starting with the clicked cell, so
					// the clicked cell is counted twice.
					for (
						i = intFieldX / intCellSize;
						i > -1;
						i--
					)
					{
						if (intGameField[i, j] == targetColor)
						{
							wLength++;
						}
						else
						{
							break;
						}
					}

					// Removes the double count. Example: in row W B B B W a click on index 2
					// counts 2 to the right and 2 to the left, 4 − 1 = 3.
					wLength--;
					if (wLength < 0)
					{
						wLength = 0;
					}

					intFieldX = e.X - intHFigs * intCellSize;
					intFieldY = e.Y - intVFigs * intCellSize;
					// The column and row are recomputed from the click before the vertical scan,
					// because the horizontal loops left i pointing past the run.
					i = intFieldX / intCellSize;
					j = intFieldY / intCellSize;
					// The vertical pass uses the same two-way count and the same correction for
					// the double count, down and then up.
					for (
						j = intFieldY / intCellSize;
						j < intVSize;
						j++
					)
					{
						if (intGameField[i, j] == targetColor)
						{
							hLength++;
						}
						else
						{
							break;
						}
					}
					intFieldY = e.Y - intVFigs * intCellSize;
					for (
						j = intFieldY / intCellSize;
						j > -1;
						j--
					)
					{
						if (intGameField[i, j] == targetColor)
						{
							hLength++;
						}
						else
						{
							break;
						}
					}

					hLength--;
					if (hLength < 0)
					{
						hLength = 0;
					}

					// RemoveAll drops the old text before the new measurement is set. Active is
					// turned back on because left clicks switch it off.
					SizeToolTip.RemoveAll();
					SizeToolTip.SetToolTip(this.pboxGameField, "Hor = " + StringType.FromInteger(wLength) + "; Ver = " + StringType.FromInteger(hLength));
					SizeToolTip.Active = true;
				}
			}
		}

		//Обработчик OK в диалоге создания нового сканворда
		private void btnOK_Click(System.Object sender, System.EventArgs e)
		{
			int intNewHSize, intNewVSize, intNewHFigs, intNewVFigs;
			// If any of the four boxes is not a number the method returns at once, so the dialog
			// stays open and no puzzle state changes.
			if (!int.TryParse(tboxHorSize.Text, out intNewHSize) || !int.TryParse(tboxVerSize.Text, out intNewVSize) || !int.TryParse(tboxHFigs.Text, out intNewHFigs) || !int.TryParse(tboxVFigs.Text, out intNewVFigs))
				return; //Размер не число - диалог остаётся открытым
			tboxHorSize.Visible = false;
			// The cell size follows the same rule as the loaders: more than 45 rows gives 11-pixel
			// cells, otherwise 13. Paint switches to the small font at that same threshold.
			if (intNewVSize > 45)
				intCellSize = 11;
			else
				intCellSize = 13;
			tboxVerSize.Visible = false;
			tboxHFigs.Visible = false;
			tboxVFigs.Visible = false;
			tboxName.Visible = false;
			lblHorSize.Visible = false;
			lblVerSize.Visible = false;
			lblHFigs.Visible = false;
			lblVFigs.Visible = false;
			lblName.Visible = false;
			btnOK.Visible = false;
			btnCancel.Visible = false;
			pboxGameField.Visible = true;

			// The sizes are committed before the window is sized and before ResizeArrays, which
			// then clears the field, the clues and the marks to match them.
			intHSize = intNewHSize;
			intVSize = intNewVSize;
			intHFigs = intNewHFigs;
			intVFigs = intNewVFigs;
			Width = intCellSize * (intHFigs + intHSize) + 1 + 14;
			Height = intCellSize * (intVFigs + intVSize) + 1 + 82;
			ResizeArrays();

			// Centers the resized window on the primary screen's working area. Example: a working
			// height of 1040 and a form height of 317 give (1040−317)/2 = 361.5, which rounds to
			// 362.
			Top = (int) Math.Round((System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - Size.Height) / 2.0);
			Left = (int) Math.Round((System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - Size.Width) / 2.0);
			sbpChanges.Text = "Изменений: 0";
			// A new puzzle opens in edit mode, with every clue slot showing 0, ready to be typed
			// in.
			mnuEditMode.Checked = true;
			pboxGameField.Invalidate();
		}

		//Обработчик CANCEL в диалоге создания нового сканворда
		private void btnCancel_Click(System.Object sender, System.EventArgs e)
		{
			// Only hides the dialog and shows the field again; sizes, arrays and the name box keep
			// their values.
			tboxHorSize.Visible = false;
			tboxVerSize.Visible = false;
			tboxHFigs.Visible = false;
			tboxVFigs.Visible = false;
			tboxName.Visible = false;
			lblHorSize.Visible = false;
			lblVerSize.Visible = false;
			lblHFigs.Visible = false;
			lblVFigs.Visible = false;
			lblName.Visible = false;
			btnOK.Visible = false;
			btnCancel.Visible = false;
			pboxGameField.Visible = true;
		}

		//Загрузка сканворда
		private void mnuLoadNew_Click(System.Object sender, System.EventArgs e)
		{
			// Opens a puzzle file (.jsw). It holds four Int32 values (columns, rows, left slots,
			// top slots), then intHorFigs slot by slot with every row inside each slot, then
			// intVerFigs column by column. It stores no cells or marks, so the field starts all
			// grey.
			int i;
			FileStream m_Stream;
			int j;
			BinaryReader m_Reader;
			int k;

			OpenFileDialog dlgOpen = new OpenFileDialog();
			dlgOpen.Filter = "Japan scanword files (*.jsw)|*.jsw";
			if (dlgOpen.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				string filespec = dlgOpen.FileName;
				// InStrRev gives the 1-based position of the last separator, and Mid from the next
				// character keeps the file name. For a path ending in cat.jsw the title shows
				// "cat.jsw", and the dot search below trims the name box to "cat".
				j = Strings.InStrRev(filespec, Path.DirectorySeparatorChar.ToString(), -1, CompareMethod.Binary);
				tboxName.Text = Strings.Mid(filespec, j + 1);
				this.Text = "Японский сканворд - " + tboxName.Text;
				j = Strings.InStrRev(tboxName.Text, ".", -1, CompareMethod.Binary);
				tboxName.Text = Strings.Mid(tboxName.Text, 1, j - 1);
				// The finally block closes the file even if a read throws, and the exception then
				// propagates. Sizes read before the failure keep their new values.
				m_Stream = new FileStream(filespec, FileMode.Open, FileAccess.Read);
				m_Reader = new BinaryReader(m_Stream);
				try
				{
					m_Stream.Seek(0, SeekOrigin.Begin);
					intHSize = m_Reader.ReadInt32();
					intVSize = m_Reader.ReadInt32();
					// The cell size is chosen as soon as the row count is known, with the same
					// over-45 rule as btnOK_Click.
					if (intVSize > 45)
					{
						intCellSize = 11;
					}
					else
					{
						intCellSize = 13;
					}
					intHFigs = m_Reader.ReadInt32();
					intVFigs = m_Reader.ReadInt32();
					// Must come after all four sizes are read and before the clue loops, which
					// index the new arrays.
					ResizeArrays();
					for (i = 0; i <= intHFigs - 1; i++)
					{
						for (k = 0; k <= intVSize - 1; k++)
							intHorFigs[i, k] = m_Reader.ReadInt32();
					}
					for (i = 0; i <= intHSize - 1; i++)
					{
						for (k = 0; k <= intVFigs - 1; k++)
							intVerFigs[i, k] = m_Reader.ReadInt32();
					}
				}
				finally
				{
					m_Reader.Close();
					m_Stream.Close();
				}
				// The picture box is set here directly as well, besides relying on Resize, and the
				// window is then centered on the primary working area.
				Width = intCellSize * (intHFigs + intHSize) + 1 + 14; //Т.к. граница 2 пункса
				Height = intCellSize * (intVFigs + intVSize) + 1 + 82; //Плюс обводка игрового поля
				pboxGameField.Top = 4;
				pboxGameField.Left = 4;
				pboxGameField.Height = ClientSize.Height - 30;
				pboxGameField.Width = ClientSize.Width - 8;
				Top = (int) Math.Round((System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - Size.Height) / 2.0);
				Left = (int) Math.Round((System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - Size.Width) / 2.0);
				sbpChanges.Text = "Изменений: 0";
				pboxGameField.Invalidate();
			}
		}

		//Загрузка шаблона решения
		private void mnuLoad_Click(System.Object sender, System.EventArgs e)
		{
			// Opens a saved solution (.jso). After the same four-value header come, for each left
			// slot and row, an Int32 clue followed by a one-byte Boolean mark; then the top clues
			// with marks column by column; then every cell as an Int32, column by column. The
			// order must match mnuSaveSolution and mnuSaveAs exactly. For the default 20×15 puzzle
			// with 4 and 3 slots the file is 16 + 300 + 300 + 1200 = 1816 bytes.
			int i;
			FileStream m_Stream;
			int j;
			BinaryReader m_Reader;
			int k;

			OpenFileDialog dlgOpen = new OpenFileDialog();
			dlgOpen.Filter = "Japan scanword solution files|*.jso";
			if (dlgOpen.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				string filespec = dlgOpen.FileName;
				j = Strings.InStrRev(filespec, Path.DirectorySeparatorChar.ToString(), -1, CompareMethod.Binary);
				tboxName.Text = Strings.Mid(filespec, j + 1);
				this.Text = "Японский сканворд - " + tboxName.Text;
				j = Strings.InStrRev(tboxName.Text, ".", -1, CompareMethod.Binary);
				tboxName.Text = Strings.Mid(tboxName.Text, 1, j - 1);
				m_Stream = new FileStream(filespec, FileMode.Open, FileAccess.Read);
				m_Reader = new BinaryReader(m_Stream);
				try
				{
					m_Stream.Seek(0, SeekOrigin.Begin);
					intHSize = m_Reader.ReadInt32();
					intVSize = m_Reader.ReadInt32();
					if (intVSize > 45)
					{
						intCellSize = 11;
					}
					else
					{
						intCellSize = 13;
					}
					intHFigs = m_Reader.ReadInt32();
					intVFigs = m_Reader.ReadInt32();
					ResizeArrays();
					for (i = 0; i <= intHFigs - 1; i++)
					{
						for (k = 0; k <= intVSize - 1; k++)
						{
							intHorFigs[i, k] = m_Reader.ReadInt32();
							bHFigsMarked[i, k] = m_Reader.ReadBoolean();
						}
					}
					for (i = 0; i <= intHSize - 1; i++)
					{
						for (k = 0; k <= intVFigs - 1; k++)
						{
							intVerFigs[i, k] = m_Reader.ReadInt32();
							bVFigsMarked[i, k] = m_Reader.ReadBoolean();
						}
					}
					// Cells are read last; ResizeArrays has already sized intGameField to columns
					// × rows.
					for (i = 0; i <= intHSize - 1; i++)
					{
						for (k = 0; k <= intVSize - 1; k++)
							intGameField[i, k] = m_Reader.ReadInt32();
					}
				}
				finally
				{
					m_Reader.Close();
					m_Stream.Close();
				}
				Width = intCellSize * (intHFigs + intHSize) + 1 + 14; //Т.к. граница 2 пункса
				Height = intCellSize * (intVFigs + intVSize) + 1 + 82; //Плюс обводка игрового поля
				pboxGameField.Top = 4;
				pboxGameField.Left = 4;
				pboxGameField.Height = ClientSize.Height - 30;
				pboxGameField.Width = ClientSize.Width - 8;
				Top = (int) Math.Round((System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - Size.Height) / 2.0);
				Left = (int) Math.Round((System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - Size.Width) / 2.0);
				sbpChanges.Text = "Изменений: 0";
				pboxGameField.Invalidate();
			}
		}

		//Сохранение шаблона решения (*.jso)
		private void mnuSaveSolution_Click(System.Object sender, System.EventArgs e)
		{
			// Writes the .jso layout without a dialog, into a "tasks" folder next to the
			// executable, named after tboxName with a .jso extension. FileMode.Create replaces an
			// existing file of that name.
			int i;
			FileStream m_Stream;
			int j, k;

			// j is the 1-based position of the last separator in the executable path, so Mid(…, 1,
			// j) keeps the folder with its trailing separator before "tasks" is appended.
			j = Strings.InStrRev(strWorkingPath, Path.DirectorySeparatorChar.ToString(), -1, CompareMethod.Binary);
			m_Stream = new FileStream(Strings.Mid(strWorkingPath, 1, j) + "tasks" + Path.DirectorySeparatorChar + tboxName.Text + ".jso", FileMode.Create, FileAccess.ReadWrite);
			if (m_Stream != null)
			{
				BinaryWriter m_Writer = new BinaryWriter(m_Stream);
				m_Writer.Write(intHSize);
				m_Writer.Write(intVSize);
				m_Writer.Write(intHFigs);
				m_Writer.Write(intVFigs);
				for (i = 0; i <= intHFigs - 1; i++)
				{
					for (k = 0; k <= intVSize - 1; k++)
					{
						m_Writer.Write(intHorFigs[i, k]);
						m_Writer.Write(bHFigsMarked[i, k]);
					}
				}
				for (i = 0; i <= intHSize - 1; i++)
				{
					for (k = 0; k <= intVFigs - 1; k++)
					{
						m_Writer.Write(intVerFigs[i, k]);
						m_Writer.Write(bVFigsMarked[i, k]);
					}
				}
				for (i = 0; i <= intHSize - 1; i++)
				{
					for (k = 0; k <= intVSize - 1; k++)
						m_Writer.Write(intGameField[i, k]);
				}
				// Closing the writer flushes its buffer to the stream, so it must come before the
				// stream is closed.
				m_Writer.Close();
				m_Stream.Close();
			}
		}

		//Сохранение шаблона решения как... (*.jso)
		private void mnuSaveAs_Click(System.Object sender, System.EventArgs e)
		{
			// Writes the same .jso layout as mnuSaveSolution, but to a file chosen in a dialog
			// that suggests the current puzzle name.
			int i;
			FileStream m_Stream;
			int j;

			SaveFileDialog dlgSaveAs = new SaveFileDialog();
			dlgSaveAs.Filter = "Japan scanword solution files (*.jso)|*.jso";
			// RestoreDirectory puts the process's current directory back after the dialog closes.
			dlgSaveAs.RestoreDirectory = true;
			dlgSaveAs.FileName = tboxName.Text;
			if (dlgSaveAs.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// OpenFile opens the chosen file for writing and creates or replaces it; the
				// result is cast to FileStream for the writer.
				m_Stream = (FileStream) dlgSaveAs.OpenFile();
				if (m_Stream != null)
				{
					BinaryWriter m_Writer = new BinaryWriter(m_Stream);
					m_Writer.Write(intHSize);
					m_Writer.Write(intVSize);
					m_Writer.Write(intHFigs);
					m_Writer.Write(intVFigs);
					for (i = 0; i <= intHFigs - 1; i++)
					{
						for (j = 0; j <= intVSize - 1; j++)
						{
							m_Writer.Write(intHorFigs[i, j]);
							m_Writer.Write(bHFigsMarked[i, j]);
						}
					}
					for (i = 0; i <= intHSize - 1; i++)
					{
						for (j = 0; j <= intVFigs - 1; j++)
						{
							m_Writer.Write(intVerFigs[i, j]);
							m_Writer.Write(bVFigsMarked[i, j]);
						}
					}
					for (i = 0; i <= intHSize - 1; i++)
					{
						for (j = 0; j <= intVSize - 1; j++)
							m_Writer.Write(intGameField[i, j]);
					}
					m_Writer.Close();
					m_Stream.Close();
				}
			}
		}

		//Кнопка "Выход"
		private void mnuExit_Click(System.Object sender, System.EventArgs e)
		{
			// Closing the main form ends Application.Run; Application.Exit then closes any other
			// message loop.
			Close();
			Application.Exit();
		}

		//Первый шаг
		private void mnuFirstStep_Click(System.Object sender, System.EventArgs e)
		{
			// Applies the overlap rule to every row and then every column. x2[i] is the last cell
			// of clue i when all clues are packed as far left as the white edges allow, and x1[i]
			// is its first cell when packed as far right. Cells from x1[i] to x2[i] are covered by
			// clue i in every placement, so they are made black. Example: a free row of 10 with
			// clues [3,4] gives x2 = [2,7] and x1 = [2,6], so cell 2 and cells 6..7 become black.
			bool breaked;
			int x;
			int y;
			int[] x1;
			int[] x2;
			int numNotEmptySquares;
			int lastFreeSquare;
			int i;
			int sum;

			int intResult;
			breaked = false;
			intResult = 0;
			// Sized to the slot count, which is the most clues a row can have. They are
			// reallocated for columns below.
			x1 = new int[intHFigs];
			x2 = new int[intHFigs];
			for (y = 0; y <= intVSize - 1; y++)
			{
				sum = 0;
				for (x = 0; x <= intHFigs - 1; x++)
				{
					if (intHorFigs[x, y] > 0)
						sum++;
				}
				// A row with no clues must be all white.
				if (sum == 0)
				{
					for (x = 0; x <= intHSize - 1; x++)
					{
						if (intGameField[x, y] != 1)
							intResult++;
						intGameField[x, y] = 1;
					}
				}
				else
				{
					// Counts leading white cells. The leftmost packing starts right after them.
					numNotEmptySquares = 0;
					for (x = 0; x <= intHSize - 1; x++)
					{
						if (intGameField[x, y] == 1)
							numNotEmptySquares++;
						else
						{
							break;
						}
					}
					// Last cell of the first clue in the leftmost packing. Each later clue starts
					// one gap cell after the previous one and ends its length minus one later.
					x2[0] = intHorFigs[0, y] - 1 + numNotEmptySquares;
					// Reads slots 0..sum−1, which relies on the row's clues being packed into the
					// lowest slots.
					for (i = 1; i <= sum - 1; i++)
						x2[i] = x2[i - 1] + 1 + intHorFigs[i, y];
					// Index of the last non-white cell. The rightmost packing ends there.
					lastFreeSquare = intHSize - 1;
					for (x = intHSize - 1; x >= 0; x--)
					{
						if (intGameField[x, y] == 1)
							lastFreeSquare--;
						else
						{
							break;
						}
					}
					// First cell of the last clue in the rightmost packing, then working back one
					// gap cell and one clue length at a time.
					x1[sum - 1] = lastFreeSquare + 1 - intHorFigs[sum - 1, y];
					for (x = sum - 2; x >= 0; x--)
						x1[x] = x1[x + 1] - 1 - intHorFigs[x, y];
					for (i = 0; i <= sum - 1; i++)
					{
						for (x = x1[i]; x <= x2[i]; x++)
						{
							// A white cell inside an overlap contradicts the clues. The message
							// names the 1-based row, and the method returns without updating the
							// status bar, though the cells it already changed stay changed.
							if (intGameField[x, y] != 2)
							{
								if (intGameField[x, y] == 1)
								{
									MessageBox.Show("Ошибка в заполнении " + StringType.FromInteger(y + 1) + "-й строки. Лишний пробел! ", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
									pboxGameField.Invalidate();
									breaked = true;
									return;
								}
								// Only cells that actually change are counted toward the
								// status-bar total.
								intResult++;
							}
							intGameField[x, y] = 2;
						}
					}
					// If the rightmost start of the first clue equals its leftmost start and the
					// leftmost end of the last clue reaches the last free cell, there is no slack
					// and the placement is unique, so the one-cell gap after each clue but the
					// last is white. Example: 8 free cells, clues [3,4]: x1[0] = 0 and x2[1] = 7,
					// so cell 3 becomes white. The non-short-circuit & gives the same result as &&
					// here.
					if (x1[0] == numNotEmptySquares & x2[sum - 1] == lastFreeSquare)
					{
						for (x = 0; x <= sum - 2; x++)
						{
							if (intGameField[x2[x] + 1, y] != 1)
								intResult++;
							intGameField[x2[x] + 1, y] = 1;
						}
					}
				}
				if (breaked)
				{
					return;
				}
			}
			// The column pass runs after the row pass, so it starts from the cells the rows just
			// fixed.
			breaked = false;
			x1 = new int[intVFigs];
			x2 = new int[intVFigs];
			for (x = 0; x <= intHSize - 1; x++)
			{
				sum = 0;
				for (y = 0; y <= intVFigs - 1; y++)
				{
					if (intVerFigs[x, y] > 0)
						sum++;
				}
				if (sum == 0)
				{
					for (y = 0; y <= intVSize - 1; y++)
					{
						if (intGameField[x, y] != 1)
							intResult++;
						intGameField[x, y] = 1;
					}
				}
				else
				{
					numNotEmptySquares = 0;
					for (y = 0; y <= intVSize - 1; y++)
					{
						if (intGameField[x, y] == 1)
							numNotEmptySquares++;
						else
						{
							break;
						}
					}
					x2[0] = intVerFigs[x, 0] - 1 + numNotEmptySquares;
					for (i = 1; i <= sum - 1; i++)
						x2[i] = x2[i - 1] + 1 + intVerFigs[x, i];
					lastFreeSquare = intVSize - 1;
					for (y = intVSize - 1; y >= 0; y--)
					{
						if (intGameField[x, y] == 1)
							lastFreeSquare--;
						else
						{
							break;
						}
					}
					x1[sum - 1] = lastFreeSquare + 1 - intVerFigs[x, sum - 1];
					for (y = sum - 2; y >= 0; y--)
						x1[y] = x1[y + 1] - 1 - intVerFigs[x, y];
					for (i = 0; i <= sum - 1; i++)
					{
						for (y = x1[i]; y <= x2[i]; y++)
						{
							if (intGameField[x, y] != 2)
							{
								if (intGameField[x, y] == 1)
								{
									// Same contradiction check as for rows; the message names the
									// 1-based column.
									MessageBox.Show("Ошибка в заполнении " + StringType.FromInteger(x + 1) + "-го столбца. Лишний пробел! ", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
									pboxGameField.Invalidate();
									breaked = true;
									return;
								}
								intResult++;
							}
							intGameField[x, y] = 2;
						}
					}
					if (x1[0] == numNotEmptySquares & x2[sum - 1] == lastFreeSquare)
					{
						for (y = 0; y <= sum - 2; y++)
						{
							if (intGameField[x, x2[y] + 1] != 1)
								intResult++;
							intGameField[x, x2[y] + 1] = 1;
						}
					}
				}
				if (breaked)
				{
					return;
				}
			}
			// The total covers changes from both passes.
			sbpChanges.Text = "Изменений: " + StringType.FromInteger(intResult);
			pboxGameField.Invalidate();
		} //mnuFirstStep_Click()

		//Заполняем фигуры, которым нужно только 1 клеточка от края
		private void mnuFromBorders_Click(System.Object sender, System.EventArgs e)
		{
			// Works from each end of every line. Let s be the first non-white cell and L the first
			// clue. The first clue starts no later than the first black cell p within s..s+L−1,
			// and ends no earlier than s+L−1, so cells p..s+L−1 must be black. If the black cell
			// is at s itself, the clue is fully placed and the next cell is white. The last clue
			// is handled the same way from the other edge.
			int intNumNotEmptySquares;
			int intResult = 0;

			for (int intRow = 0; intRow <= intVSize - 1; intRow++)
			{
				int intSumFigs = 0;
				for (int i = 0; i <= intHFigs - 1; i++)
				{
					if (intHorFigs[i, intRow] > 0)
						intSumFigs++;
				}

				if (intSumFigs > 0)
				{
					// Counts leading white cells, so s is their count.
					intNumNotEmptySquares = 0;
					for (int i = 0; i <= intHSize - 1; i++)
					{
						if (intGameField[i, intRow] == 1)
							intNumNotEmptySquares++;
						else
						{
							break;
						}
					}

					bool isFilled = false;
					int intLengthFilled = 0;
					// isFilled turns on at the first black cell in the window, and every cell from
					// there to the window's end is made black and counted in intLengthFilled.
					// Example: a row W B ? ? … with first clue 3 gives window 1..3, a black cell
					// at 1, cells 1..3 black and a length of 3.
					for (int i = intNumNotEmptySquares; i <= intHorFigs[0, intRow] - 1 + intNumNotEmptySquares; i++)
					{
						if (intGameField[i, intRow] == 2)
							isFilled = true;
						if (isFilled)
						{
							if (intGameField[i, intRow] != 2)
								intResult++;
							intGameField[i, intRow] = 2;
							intLengthFilled++;
						}
					}

					// A filled length equal to the clue means the black cell was at the window's
					// start, so the clue is placed exactly. The cell after it is set white if that
					// cell is still inside the row.
					if (intLengthFilled == intHorFigs[0, intRow] && intHorFigs[0, intRow] + intNumNotEmptySquares < intHSize) // && FIGURE LENGTH < FIELD WIDTH
					{
						if (intGameField[intHorFigs[0, intRow] + intNumNotEmptySquares, intRow] != 1)
							intResult++;
						intGameField[intHorFigs[0, intRow] + intNumNotEmptySquares, intRow] = 1; // Та что дальше, белая
					}


					// intLengthFilled is reused here to count trailing white cells at the right
					// edge.
					intLengthFilled = 0;
					for (int i = intHSize - 1; i >= 0; i--)
					{
						if (intGameField[i, intRow] == 1)
							intLengthFilled++;
						else
						{
							break;
						}
					}

					// intNumNotEmptySquares is reused as the black-fill counter for the last clue,
					// whose window lies just inside the trailing white cells.
					isFilled = false;
					intNumNotEmptySquares = 0;
					for (int i = intLengthFilled; i <= intHorFigs[intSumFigs - 1, intRow] - 1 + intLengthFilled; i++)
					{
						// An offset i from the right edge maps to column intHSize−1−i.
						if (intGameField[intHSize - 1 - i, intRow] == 2)
							isFilled = true;
						if (isFilled)
						{
							if (intGameField[intHSize - 1 - i, intRow] != 2)
								intResult++;
							intGameField[intHSize - 1 - i, intRow] = 2;
							intNumNotEmptySquares++;
						}
					}

					// When the last clue is placed exactly, the cell just left of it is made white
					// if it exists.
					if (intNumNotEmptySquares == intHorFigs[intSumFigs - 1, intRow] && intHSize - 1 - intHorFigs[intSumFigs - 1, intRow] - intLengthFilled >= 0) // && FIGURE LENGTH < FIELD WIDTH
					{
						if (intGameField[intHSize - 1 - intHorFigs[intSumFigs - 1, intRow] - intLengthFilled, intRow] != 1)
							intResult++;
						intGameField[intHSize - 1 - intHorFigs[intSumFigs - 1, intRow] - intLengthFilled, intRow] = 1;
					}
				}
			}


			// Columns repeat the same edge logic with intVerFigs, top edge first and bottom edge
			// second.
			for (int intCol = 0; intCol <= intHSize - 1; intCol++)
			{
				int intSumFigs = 0;
				for (int i = 0; i <= intVFigs - 1; i++)
				{
					if (intVerFigs[intCol, i] > 0)
						intSumFigs++;
				}
				
				if (intSumFigs > 0)
				{
					intNumNotEmptySquares = 0;
					for (int i = 0; i <= intVSize - 1; i++)
					{
						if (intGameField[intCol, i] == 1)
							intNumNotEmptySquares++;
						else
						{
							break;
						}
					}

					bool isFilled = false;
					int intLengthFilled = 0;
					for (int i = intNumNotEmptySquares; i <= intVerFigs[intCol, 0] - 1 + intNumNotEmptySquares; i++)
					{
						if (intGameField[intCol, i] == 2)
							isFilled = true;
						if (isFilled)
						{
							if (intGameField[intCol, i] != 2)
								intResult++;
							intGameField[intCol, i] = 2;
							intLengthFilled++;
						}
					}

					if (intLengthFilled == intVerFigs[intCol, 0] && intVerFigs[intCol, 0] + intNumNotEmptySquares < intVSize) // && FIGURE LENGTH < FIELD WIDTH
					{
						if (intGameField[intCol, intVerFigs[intCol, 0] + intNumNotEmptySquares] != 1)
							intResult++;
						intGameField[intCol, intVerFigs[intCol, 0] + intNumNotEmptySquares] = 1; // Та что дальше, белая
					}


					// Here intNumNotEmptySquares counts trailing white cells and intLengthFilled
					// is the fill counter, the opposite of the row pass; the logic is the same.
					intNumNotEmptySquares = 0;
					for (int i = intVSize - 1; i >= 0; i--)
					{
						if (intGameField[intCol, i] == 1)
							intNumNotEmptySquares++;
						else
						{
							break;
						}
					}

					isFilled = false;
					intLengthFilled = 0;

					for (int i = intNumNotEmptySquares; i <= intVerFigs[intCol, intSumFigs - 1] - 1 + intNumNotEmptySquares; i++)
					{
						if (intGameField[intCol, intVSize - 1 - i] == 2)
							isFilled = true;
						if (isFilled)
						{
							if (intGameField[intCol, intVSize - 1 - i] != 2)
								intResult++;
							intGameField[intCol, intVSize - 1 - i] = 2;
							intLengthFilled++;
						}
					}

					if (intLengthFilled == intVerFigs[intCol, intSumFigs - 1] && intVSize - 1 - intVerFigs[intCol, intSumFigs - 1] - intNumNotEmptySquares >= 0) // && FIGURE LENGTH < FIELD WIDTH
					{
						if (intGameField[intCol, intVSize - 1 - intVerFigs[intCol, intSumFigs - 1] - intNumNotEmptySquares] != 1)
							intResult++;
						intGameField[intCol, intVSize - 1 - intVerFigs[intCol, intSumFigs - 1] - intNumNotEmptySquares] = 1;
					}
				}
			}
			sbpChanges.Text = "Изменений: " + StringType.FromInteger(intResult);
			pboxGameField.Invalidate();
		}

		//Сносим округлости
		private void mnuFromBordersOnField_Click(System.Object sender, System.EventArgs e)
		{
			// Finds the leftmost and rightmost placement of each clue on the actual field: a clue
			// needs a stretch of non-white cells at least as long as itself and one gap cell after
			// it. intStart[i] is the last cell of clue i in the leftmost placement and intEnd[i]
			// its first cell in the rightmost one. Cells from intEnd to intStart are covered in
			// both placements and become black, and cells that no placement can reach become
			// white.
			int i;
			int j;
			int k;
			int l;
			int a;
			int intRunLength;
			int intResult;
			int[] intStart;
			int[] intEnd;

			intStart = new int[intHFigs];
			intEnd = new int[intHFigs];
			intResult = 0;
			for (j = 0; j <= intVSize - 1; j++)
			{
				// k is the number of nonzero clues, read from the lowest slots.
				k = 0;
				for (i = 0; i <= intHFigs - 1; i++)
				{
					if (intHorFigs[i, j] > 0)
						k++;
				}
				if (k > 0)
				{
					l = 0;
					for (i = 0; i <= k - 1; i++)
					{
						intRunLength = 0;
						// Moves l right, counting consecutive non-white cells. A white cell
						// restarts the count, so the clue slides past stretches too short for it.
						// The loop stops on the clue's last cell.
						while (intRunLength < intHorFigs[i, j])
						{
							if (intGameField[l, j] == 1)
								intRunLength = 0;
							else
							{
								intRunLength++;
							}
							l++;
						}
						// l−1 is that last cell. The extra step skips the gap cell that must
						// separate it from the next clue.
						intStart[i] = l - 1;
						l++;
					}
					l = intHSize - 1;
					for (i = k - 1; i >= 0; i--)
					{
						intRunLength = 0;
						// Mirror scan from the right edge; intEnd[i] is the clue's first cell in
						// the rightmost placement.
						while (intRunLength < intHorFigs[i, j])
						{
							if (intGameField[l, j] == 1)
								intRunLength = 0;
							else
							{
								intRunLength++;
							}
							l--;
						}
						intEnd[i] = l + 1;
						l--;
					}
					// Example: 10 free cells, clues [3,4]. Left packing gives intStart = [2,7] and
					// right packing gives intEnd = [2,6], so cell 2 and cells 6..7 become black.
					for (i = 0; i <= k - 1; i++)
					{
						for (a = intEnd[i]; a <= intStart[i]; a++)
						{
							if (intGameField[a, j] != 2)
								intResult++;
							intGameField[a, j] = 2;
						}
						if (i == 0)
						{
							// Cells before the first clue's leftmost start, index intStart−L+1,
							// can belong to no clue and are made white.
							for (a = 0; a <= intStart[i] - intHorFigs[i, j]; a++)
							{
								if (intGameField[a, j] != 1)
									intResult++;
								intGameField[a, j] = 1;
							}
						}
						else
						{
							if (i == k - 1)
							{
								// Cells after the last clue's rightmost end, index intEnd+L−1, are
								// made white.
								for (a = intEnd[i] + intHorFigs[i, j]; a <= intHSize - 1; a++)
								{
									if (intGameField[a, j] != 1)
										intResult++;
									intGameField[a, j] = 1;
								}
							}
							else
							{
								// For a middle clue, white is set between the previous clue's
								// rightmost end and this clue's leftmost start, and between this
								// clue's rightmost end and the next clue's leftmost start.
								for (a = intEnd[i - 1] + intHorFigs[i - 1, j]; a <= intStart[i] - intHorFigs[i, j]; a++)
								{
									if (intGameField[a, j] != 1)
										intResult++;
									intGameField[a, j] = 1;
								}
								for (a = intEnd[i] + intHorFigs[i, j]; a <= intStart[i + 1] - intHorFigs[i + 1, j]; a++)
								{
									if (intGameField[a, j] != 1)
										intResult++;
									intGameField[a, j] = 1;
								}
							}
						}
						// When both placements coincide, the clue's position is fixed, so the
						// cells just outside it, where they exist, are white.
						if (intStart[i] - intEnd[i] == intHorFigs[i, j] - 1)
						{
							if (intEnd[i] > 0)
							{
								if (intGameField[intEnd[i] - 1, j] != 1)
									intResult++;
								intGameField[intEnd[i] - 1, j] = 1;
							}
							if (intStart[i] < intHSize - 1)
							{
								if (intGameField[intStart[i] + 1, j] != 1)
									intResult++;
								intGameField[intStart[i] + 1, j] = 1;
							}
						}
					}
				}
			}
			// Columns get the same two-way packing using intVerFigs, with rows as positions.
			intStart = new int[intVFigs];
			intEnd = new int[intVFigs];
			for (i = 0; i <= intHSize - 1; i++)
			{
				k = 0;
				for (j = 0; j <= intVFigs - 1; j++)
				{
					if (intVerFigs[i, j] > 0)
						k++;
				}
				if (k > 0)
				{
					l = 0;
					for (j = 0; j <= k - 1; j++)
					{
						intRunLength = 0;
						while (intRunLength < intVerFigs[i, j])
						{
							if (intGameField[i, l] == 1)
								intRunLength = 0;
							else
							{
								intRunLength++;
							}
							l++;
						}
						intStart[j] = l - 1;
						l++;
					}
					l = intVSize - 1;
					for (j = k - 1; j >= 0; j--)
					{
						intRunLength = 0;
						while (intRunLength < intVerFigs[i, j])
						{
							if (intGameField[i, l] == 1)
								intRunLength = 0;
							else
							{
								intRunLength++;
							}
							l--;
						}
						intEnd[j] = l + 1;
						l--;
					}
					for (j = 0; j <= k - 1; j++)
					{
						for (a = intEnd[j]; a <= intStart[j]; a++)
						{
							if (intGameField[i, a] != 2)
								intResult++;
							intGameField[i, a] = 2;
						}
						if (j == 0)
						{
							for (a = 0; a <= intStart[j] - intVerFigs[i, j]; a++)
							{
								if (intGameField[i, a] != 1)
									intResult++;
								intGameField[i, a] = 1;
							}
						}
						else
						{
							if (j == k - 1)
							{
								for (a = intEnd[j] + intVerFigs[i, j]; a <= intVSize - 1; a++)
								{
									if (intGameField[i, a] != 1)
										intResult++;
									intGameField[i, a] = 1;
								}
							}
							else
							{
								for (a = intEnd[j - 1] + intVerFigs[i, j - 1]; a <= intStart[j] - intVerFigs[i, j]; a++)
								{
									if (intGameField[i, a] != 1)
										intResult++;
									intGameField[i, a] = 1;
								}
								for (a = intEnd[j] + intVerFigs[i, j]; a <= intStart[j + 1] - intVerFigs[i, j + 1]; a++)
								{
									if (intGameField[i, a] != 1)
										intResult++;
									intGameField[i, a] = 1;
								}
							}
						}
						if (intStart[j] - intEnd[j] == intVerFigs[i, j] - 1)
						{
							if (intEnd[j] > 0)
							{
								if (intGameField[i, intEnd[j] - 1] != 1)
									intResult++;
								intGameField[i, intEnd[j] - 1] = 1;
							}
							if (intStart[j] < intVSize - 1)
							{
								if (intGameField[i, intStart[j] + 1] != 1)
									intResult++;
								intGameField[i, intStart[j] + 1] = 1;
							}
						}
					}
				}
			}
			sbpChanges.Text = "Изменений: " + StringType.FromInteger(intResult);
			pboxGameField.Invalidate();
		}

		//Обжимаем одну фигуру
		private void mnuPress_Click(System.Object sender, System.EventArgs e)
		{
			// Handles only lines with exactly one clue. A single clue of length L must cover both
			// the first and the last black cell, so cells at or before lastBlack−L and cells from
			// firstBlack+L onward are made white. Example: 10 cells, L = 4 and black cells at 5
			// and 6: cells 0..2 and cell 9 become white.
			int i;
			int j;
			int intResult = 0;

			for (int y = 0; y <= intVSize - 1; y++)
			{
				int intSumFigs = 0;
				for (int ii = 0; ii <= intHFigs - 1; ii++)
				{
					if (intHorFigs[ii, y] > 0)
						intSumFigs++;
				}
				
				if (intSumFigs == 1)
				{
					// The defaults −1 and intHSize make both loops empty on a row with no black
					// cell, so nothing is changed.
					int intLastBlack = -1;
					j = intHSize;
					for (int ii = 0; ii <= intHSize - 1; ii++)
					{
						if (intGameField[ii, y] == 2)
							intLastBlack = ii;
					}
					// Scanning from the right and keeping each black index found leaves j at the
					// first black cell.
					for (i = intHSize - 1; i >= 0; i--)
					{
						if (intGameField[i, y] == 2)
							j = i;
					}
					for (int ii = 0; ii <= intLastBlack - intHorFigs[0, y]; ii++)
					{
						if (intGameField[ii, y] != 1)
							intResult++;
						intGameField[ii, y] = 1;
					}
					for (int ii = j + intHorFigs[0, y]; ii <= intHSize - 1; ii++)
					{
						if (intGameField[ii, y] != 1)
							intResult++;
						intGameField[ii, y] = 1;
					}
				}
			}
			// Columns with a single clue get the same treatment.
			for (int x = 0; x <= intHSize - 1; x++)
			{
				int intSumFigs = 0;
				for (int ii = 0; ii <= intVFigs - 1; ii++)
				{
					if (intVerFigs[x, ii] > 0)
						intSumFigs++;
				}
				
				if (intSumFigs == 1)
				{
					int intLastBlack = -1;
					j = intVSize;
					for (int jj = 0; jj <= intVSize - 1; jj++)
					{
						if (intGameField[x, jj] == 2)
							intLastBlack = jj;
					}
					for (int jj = intVSize - 1; jj >= 0; jj--)
					{
						if (intGameField[x, jj] == 2)
							j = jj;
					}
					for (int jj = 0; jj <= intLastBlack - intVerFigs[x, 0]; jj++)
					{
						if (intGameField[x, jj] != 1)
							intResult++;
						intGameField[x, jj] = 1;
					}
					for (int jj = j + intVerFigs[x, 0]; jj <= intVSize - 1; jj++)
					{
						if (intGameField[x, jj] != 1)
							intResult++;
						intGameField[x, jj] = 1;
					}
				}
			}
			sbpChanges.Text = "Изменений: " + StringType.FromInteger(intResult);
			pboxGameField.Invalidate();
		}

		//Обработчик mnuNewSW - создания нового сканворда
		private void mnuNewSW_Click(System.Object sender, System.EventArgs e)
		{
			// Swaps the field for the size and name dialog. Nothing changes until btnOK_Click
			// accepts the values, and the boxes keep the text from the last use.
			tboxHorSize.Visible = true;
			tboxVerSize.Visible = true;
			tboxHFigs.Visible = true;
			tboxVFigs.Visible = true;
			tboxName.Visible = true;
			lblHorSize.Visible = true;
			lblVerSize.Visible = true;
			lblHFigs.Visible = true;
			lblVFigs.Visible = true;
			lblName.Visible = true;
			btnOK.Visible = true;
			btnCancel.Visible = true;
			pboxGameField.Visible = false;
		}

		//Обработчик mnuSaveNewSW - сохранение нового сканворда
		private void mnuSaveNewSW_Click(System.Object sender, System.EventArgs e)
		{
			// Writes a puzzle file in the .jsw layout that mnuLoadNew reads. First it commits an
			// open clue edit, then it packs every row's and column's clues into the lowest slots,
			// because the checker, the solvers and play-mode drawing all assume that packing.
			int i;
			FileStream m_Stream;
			int j, k;

			SaveFileDialog dlgSaveAs = new SaveFileDialog();
			dlgSaveAs.Filter = "Japan scanword files (*.jsw)|*.jsw";
			dlgSaveAs.RestoreDirectory = true;
			dlgSaveAs.FileName = tboxName.Text;
			if (dlgSaveAs.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				m_Stream = (FileStream) dlgSaveAs.OpenFile();
				if (m_Stream != null)
				{
					BinaryWriter m_Writer = new BinaryWriter(m_Stream);
					m_Writer.Write(intHSize);
					m_Writer.Write(intVSize);
					m_Writer.Write(intHFigs);
					m_Writer.Write(intVFigs);
					// The same commit as at the start of a mouse click: only when the editor is
					// open, with 0 written for text that is not a number.
					if (!(intColEdit == 0 - intHFigs & intRowEdit == 0 - intVFigs))
					{
						if (intColEdit < 0)
							int.TryParse(tboxEdit.Text, out intHorFigs[intHFigs + intColEdit, intRowEdit]); //Пусто или не число - 0
						if (intRowEdit < 0)
							int.TryParse(tboxEdit.Text, out intVerFigs[intColEdit, intVFigs + intRowEdit]);
					}
					// Moves nonzero clues down in order and zeroes the rest, for example [0,2,0,5]
					// becomes [2,5,0,0]. The in-memory arrays are changed as well, not just the
					// file.
					for (k = 0; k <= intVSize - 1; k++)
					{
						j = 0;
						for (i = 0; i <= intHFigs - 1; i++)
						{
							if (intHorFigs[i, k] > 0)
							{
								intHorFigs[j, k] = intHorFigs[i, k];
								j++;
							}
						}
						for (; j < intHFigs; j++)
							intHorFigs[j, k] = 0;
					}
					for (i = 0; i <= intHSize - 1; i++)
					{
						j = 0;
						for (k = 0; k <= intVFigs - 1; k++)
						{
							if (intVerFigs[i, k] > 0)
							{
								intVerFigs[i, j] = intVerFigs[i, k];
								j++;
							}
						}
						for (; j < intVFigs; j++)
							intVerFigs[i, j] = 0;
					}
					for (i = 0; i <= intHFigs - 1; i++)
					{
						for (j = 0; j <= intVSize - 1; j++)
							m_Writer.Write(intHorFigs[i, j]);
					}
					for (i = 0; i <= intHSize - 1; i++)
					{
						for (j = 0; j <= intVFigs - 1; j++)
							m_Writer.Write(intVerFigs[i, j]);
					}
					m_Writer.Close();
					m_Stream.Close();
					// After a save the editor is closed and parked, so a later click does not
					// write its text again.
					intColEdit = 0 - intHFigs;
					intRowEdit = 0 - intVFigs;
					tboxEdit.Visible = false;
				}
			}
		}

		//Редактирование фигур
		private void mnuEditMode_Click(System.Object sender, System.EventArgs e)
		{
			// Only the menu check mark switches modes; Paint and MouseDown read it directly.
			// Leaving edit mode hides and parks tboxEdit, but intColEdit and intRowEdit keep their
			// values, so the next click still commits the box's text to that slot.
			mnuEditMode.Checked = !mnuEditMode.Checked;
			if (!mnuEditMode.Checked)
			{
				tboxEdit.Visible = false;
				tboxEdit.Top = 4;
				tboxEdit.Left = 4;
			}
			pboxGameField.Invalidate();
		}

		//Инструкция
		private void mnuBasic_Click(System.Object sender, System.EventArgs e)
		{
			// A fixed help text: clicks on a cell cycle grey, white, black; clicks on a clue
			// strike it through or clear the strike; in edit mode a click on a clue lets the user
			// change the number.
			MessageBox.Show("Щелчок по клетке поля: меняет цвет клетки по кругу: серый -> белый -> черный -> серый.\r\nЩелчок по цифре зачеркивает её, следующий - снимает зачеркивание, в режиме\r\nредактирования позволяет поменять цифру.", "Программа: Японский сканворд", MessageBoxButtons.OK);
		}

		//О программе
		private void mnuAbout_Click(System.Object sender, System.EventArgs e)
		{
			MessageBox.Show("Версия 1.1.0 от 1 апреля 2006 г.", "Программа: Японский сканворд", MessageBoxButtons.OK);
		}

		#endregion // Event handlers (all controls)
	}
}

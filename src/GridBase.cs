/*
 * Extends the FlexCell grid with spreadsheet-style mouse and keyboard handling, a row-header
 * column sized to the row numbers, and a fixed-cell selection colour derived from the system
 * highlight colour. WndProc and ProcessCmdKey rewrite or swallow raw input before the base grid
 * sees it. They share isFocusedCell with the LeaveCell handler: double-click, Backspace and
 * character keys set it, while left-button down and leaving a cell clear it. Scrolling,
 * mouse-wheel and row-count changes all resize column 0 so wider row numbers still fit.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using FlexCell;
using ExcelPlus;

namespace ExcelPlus
{
	/// <summary>
	/// 基本Gridコントロール
	/// </summary>
	internal class GridBase : FlexCell.Grid
	{
		#region Field		
		private bool isDisableRButtonSelect;
		private bool isFocusedCell			= false;
		private bool isEnableLastCol		= false;
		#endregion

		#region Public Peroperty
		/// <summary>
		/// 右ボタンの選択を可能としない
		/// </summary>
		public bool DisableRButtonSelect
		{
			get{ return isDisableRButtonSelect;}
			set{ isDisableRButtonSelect = value;}
		}
		/// <summary>
		/// Lastカラムをfocusする
		/// </summary>
		public bool EnableLastCol
		{
			get{ return isEnableLastCol;}
			set{ isEnableLastCol = value;}
		}

		/// <summary>
		/// フォカス状態
		/// </summary>
		public bool IsFocusedCell
		{
			get{ return isFocusedCell;}
			set{ isFocusedCell = value;}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Construct
		/// </summary>
		public GridBase()
		{
			ChangeColor();

			this.MouseWheel			+= new MouseEventHandler(GridBase_MouseWheel);
			this.Scroll				+= new FlexCell.Grid.ScrollEventHandler(GridBase_Scroll);
			this.SystemColorsChanged+= new EventHandler(GridBase_SystemColorsChanged);
			this.LeaveCell			+= GridBase_LeaveCell;

			SetFirstColWidth();
			GridColor = Color.FromKnownColor(KnownColor.Control);
		}
		#endregion		

		#region override
		protected override void WndProc(ref Message m)
		{
			switch(m.Msg)
			{
				// ダブルクリックでセルを編集状態にする
				case WindowMessages.WM_LBUTTONDBLCLK:
					isFocusedCell = true;
					base.WndProc(ref m);
					break;

				// Lastカラムのクリックを無視する
				case 0x201:	// WM_LBUTTONDOWN
					isFocusedCell = false;
					// Unless EnableLastCol is set, a left click on any non-header row of the last
					// column is returned without reaching the base grid, so that column cannot be
					// selected with the mouse.
					if(isEnableLastCol == false)
					{
						if(MouseRow > 0 && MouseCol + 1 == Cols)
						{
							return;
						}
					}
					base.WndProc(ref m);
					break;

				// 中ボタンで行全体を選択する
				case 0x207:	//WM_MBUTTONDOWN
					// Any exception from building or selecting the row range is discarded, and the
					// message is still passed on.
					try
					{
						Range(MouseRow, 0, MouseRow, Cols - 1).SelectCells();
					}
					catch
					{
					}
					base.WndProc(ref m);
					break;

				// 選択範囲外の右クリックは左クリックとして扱う
				case 0x204:	//WM_RBUTTONDOWN
					if(isDisableRButtonSelect)
					{
						base.WndProc(ref m);
						break;
					}
					// A right click inside the current selection keeps that selection, while one
					// outside is re-sent as a left button down so the cell under the pointer
					// becomes selected.
					if(MouseRow >= Selection.FirstRow && Selection.LastRow >= MouseRow
						&& MouseCol >= Selection.FirstCol && MouseCol <= Selection.LastCol)
					{
						base.WndProc(ref m);
						break;
					}
					m.Msg = 0x201;	// WM_LBUTTONDOWN
					base.WndProc(ref m);
					break;

				default:
					base.WndProc(ref m);
					break;
			}
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			switch(keyData)
			{
				case Keys.Back:
					// The first Backspace on a cell not being edited only focuses the active cell
					// and is consumed; the next one reaches the base grid.
					if(isFocusedCell == false)
					{
						isFocusedCell = true;
						ActiveCell.SetFocus();
						return true;
					}
					return base.ProcessCmdKey (ref msg, keyData);

				// Copy, cut and paste go straight to the base grid without marking the cell as
				// being edited.
				case Keys.C | Keys.Control:
				case Keys.V | Keys.Control:
				case Keys.X | Keys.Control:
					return base.ProcessCmdKey (ref msg, keyData);
				
				case Keys.W | Keys.Control:
				default:
					// Any key that types a character marks the cell as being edited; WParam holds
					// a virtual-key code, so arrows, Delete, Home or F keys are told apart by it.
					Keys key = keyData & Keys.KeyCode;
					if((keyData & (Keys.Control | Keys.Alt)) == 0 && (key == Keys.Space || (key >= Keys.D0 && key <= Keys.Z)
						|| (key >= Keys.NumPad0 && key <= Keys.Divide) || (key >= Keys.Oem1 && key <= Keys.Oem102)))
					{
						isFocusedCell = true;
					}
					return base.ProcessCmdKey (ref msg, keyData);
			}
		}
		#endregion

		#region Event Method
		private void GridBase_LeaveCell(object Sender, FlexCell.Grid.LeaveCellEventArgs e)
		{
			isFocusedCell = false;
		}

		private void GridBase_MouseWheel(object sender, MouseEventArgs e)
		{
			SetFirstColWidth();
		}

		private void GridBase_SystemColorsChanged(object sender, EventArgs e)
		{
			ChangeColor ();
		}

		/// <summary>
		/// システムのハイライト色に応じて、固定セルの選択色を変える
		/// </summary>
		private void ChangeColor()
		{
			Color tmpHilight = Color.FromKnownColor(KnownColor.Highlight); 
			// For this exact highlight colour a fixed orange is used; any other colour is blended
			// as 70% white plus 30% highlight, truncated, so a black highlight gives
			// (178,178,178).
			if(tmpHilight.R == 49 && tmpHilight.G == 106 && tmpHilight.B == 197)
			{
				BackColorFixedSel = Color.FromArgb(255, 192, 111);
			}
			else
			{
				Color tmpWhite = Color.White; 
				float BackColorWhite = 0.7F; 
				float BackColorHilight = 0.3F;

				BackColorFixedSel  = Color.FromArgb(
					(int)((tmpWhite.R *BackColorWhite) + (tmpHilight.R * BackColorHilight)), 
					(int)((tmpWhite.G *BackColorWhite) + (tmpHilight.G * BackColorHilight)), 
					(int)((tmpWhite.B *BackColorWhite) + (tmpHilight.B * BackColorHilight)));
			}
		}

		private void GridBase_Scroll(object Sender, EventArgs e)
		{
			SetFirstColWidth();
		}
		#endregion

		#region protected internal
		protected internal void SetRows(SetGridEnum enumSetGrid, int delta)
		{
			// Redraw is held off while rows change and the header width is recomputed, then one
			// Refresh repaints everything.
			AutoRedraw = false;
			switch(enumSetGrid)
			{
				case SetGridEnum.Relative:
					Rows = Rows + delta;
					break;
				case SetGridEnum.Absolute:
					Rows = delta;
					break;
			}
			SetFirstColWidth();
			AutoRedraw = true;
			Refresh();
		}

		
		protected internal void SetCols(SetGridEnum enumSetGrid, int delta)
		{
			switch(enumSetGrid)
			{
				case SetGridEnum.Relative:
					Cols = Cols + delta;
					break;
				case SetGridEnum.Absolute:
					Cols = delta;
					break;
			}
		}

		/// <summary>
		/// 最大行数に応じて、先頭列の横幅を変える
		/// </summary>
		protected internal void SetFirstColWidth()
		{
			// Width follows the digit count of BottomRow, never fewer than 3; with a 9-point
			// default font and BottomRow 42 it is 3*(9-3) + (9>>2) = 20.
			int digits = BottomRow.ToString().Length;
			digits = (digits < 3) ? 3 : digits;
			Column(0).Width = Convert.ToInt16(digits * (DefaultFont.SizeInPoints - 3) + ((int)DefaultFont.SizeInPoints >> 2));
		}

		/// <summary>
		/// clear text
		/// </summary>
		protected internal void ClearText(int r1, int c1, int r2, int c2)
		{
			for(int r=r1; r<=r2; r++)
			{
				for(int c=c1; c<=c2; c++)
				{
					Cell(r, c).Text = null;
				}
			}
		}

		/// <summary>
		/// 入力文字列でrowをextendする
		/// </summary>
		/// <param name="c">入力文字列の最後の文字</param>
		protected internal void ExtendRowsByKeyChar(char c)
		{
			// The listed control characters never add rows.
			if(c == (char)27 || c == (char)25 || c == (char)26 || c == (char)13) return;
			
			// Only typing on the last row grows the grid: it adds the visible row count minus 3
			// and scrolls down by the same amount, so a 400-pixel client with 20-pixel rows gains
			// 17 rows.
			if(ActiveCell.Row + 1 == Rows)
			{
				AutoRedraw = false;
				int height = ClientRectangle.Height / DefaultRowHeight - 3;
				Rows += height;
				TopRow += height;
				AutoRedraw = true;
				Refresh();
				ActiveCell.SetFocus();
			}
		}
		#endregion
	}
	
}

// Stand-in for the Fluid library's list, written from its callers in SSkinSettings: it shows one
// row a value, each drawn by the same ItemTemplate instance set up for that row.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Fluid.Controls
{
	public class FluidListBox : Control
	{
		private IList dataSource = new object[0];
		private int pressedRow;
		private FluidButton pressed;

		public FluidListBox()
		{
			BackColor = Color.White;
			DoubleBuffered = true;
			// Taking the focus would scroll the form back to the list's top on every tap.
			SetStyle(ControlStyles.Selectable, false);
		}

		public FluidTemplate ItemTemplate { get; set; }
		public int ItemHeight { get; set; }

		/// <summary>
		/// Raised for a tap that no button of the row takes; ItemTemplate.ItemIndex is the row.
		/// </summary>
		public event EventHandler ItemClick;

		/// <summary>
		/// The rows' values. The list is as tall as its rows.
		/// </summary>
		public IList DataSource
		{
			get { return dataSource; }
			set
			{
				dataSource = value;
				Height = value.Count * ItemHeight;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			for (int row = 0; row < dataSource.Count; row++)
			{
				ItemTemplate.Update(row, dataSource[row]);
				foreach (FluidControl control in ItemTemplate.Controls)
					control.Paint(e.Graphics);
				e.Graphics.TranslateTransform(0, ItemHeight);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			pressedRow = e.Y / ItemHeight;
			ItemTemplate.Update(pressedRow, dataSource[pressedRow]);
			pressed = null;
			foreach (FluidControl control in ItemTemplate.Controls)
			{
				FluidButton button = control as FluidButton;
				if (button != null && button.Enabled && button.Bounds.Contains(e.X, e.Y % ItemHeight))
					pressed = button;
			}
			if (pressed != null)
			{
				pressed.Press(true);
				Invalidate();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// Painting between the press and now has set the template up for other rows.
			ItemTemplate.Update(pressedRow, dataSource[pressedRow]);
			if (pressed != null)
			{
				pressed.Press(false);
				pressed.PerformClick();
			}
			else if (ItemClick != null)
				ItemClick(this, EventArgs.Empty);
			Invalidate();
		}
	}
}

// Stand-in for the Fluid library's touch controls, written from their callers in SSkinSettings.
// They are not windows: a FluidListBox paints them into its rows and hands taps to its buttons.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Fluid.Controls
{
	/// <summary>
	/// A piece of a list row: its bounds within the row, and text drawn in its font and alignment.
	/// </summary>
	public class FluidControl
	{
		public FluidControl(string text, int x, int y, int width, int height)
		{
			Text = text;
			Bounds = new Rectangle(x, y, width, height);
		}

		public Rectangle Bounds { get; set; }
		public AnchorStyles Anchor { get; set; }
		public Font Font { get; set; }
		public Color ForeColor { get; set; }
		public Color BackColor { get; set; }
		public StringAlignment Alignment { get; set; }
		public StringAlignment LineAlignment { get; set; }
		public string Text { get; set; }

		internal virtual void Paint(Graphics g)
		{
			if (!BackColor.IsEmpty)
				using (Brush back = new SolidBrush(BackColor))
					g.FillRectangle(back, Bounds);
			if (!string.IsNullOrEmpty(Text))
				using (Brush fore = new SolidBrush(ForeColor))
				using (StringFormat format = new StringFormat())
				{
					format.Alignment = Alignment;
					format.LineAlignment = LineAlignment;
					g.DrawString(Text, Font ?? Control.DefaultFont, fore, Bounds, format);
				}
		}
	}

	public class FluidLabel : FluidControl
	{
		public FluidLabel(string text, int x, int y, int width, int height) : base(text, x, y, width, height)
		{
		}
	}

	/// <summary>
	/// A framed text field; one only a pixel high is drawn as a line.
	/// </summary>
	public class FluidTextBox : FluidControl
	{
		public FluidTextBox(string text, int x, int y, int width, int height) : base(text, x, y, width, height)
		{
		}

		public bool AllowEdit { get; set; }

		internal override void Paint(Graphics g)
		{
			base.Paint(g);
			using (Pen frame = new Pen(ForeColor))
				g.DrawRectangle(frame, Bounds.X, Bounds.Y, Bounds.Width - 1, Bounds.Height - 1);
		}
	}

	/// <summary>
	/// An image or text that takes taps while Enabled, showing ButtonDownImage while it is held
	/// down and ButtonUpImage after.
	/// </summary>
	public class FluidButton : FluidControl
	{
		public FluidButton(Image image) : base(null, 0, 0, image.Width, image.Height)
		{
			Image = image;
		}

		public FluidButton(string text, int x, int y, int width, int height) : base(text, x, y, width, height)
		{
		}

		public bool Enabled { get; set; } = true;
		public Image Image { get; set; }
		public Image ButtonDownImage { get; set; }
		public Image ButtonUpImage { get; set; }
		public event EventHandler Click;

		internal override void Paint(Graphics g)
		{
			base.Paint(g);
			if (Image != null)
				g.DrawImage(Image, Bounds);
		}

		internal void Press(bool down)
		{
			Image image = down ? ButtonDownImage : ButtonUpImage;
			if (image != null)
				Image = image;
		}

		internal void PerformClick()
		{
			if (Click != null)
				Click(this, EventArgs.Empty);
		}
	}
}

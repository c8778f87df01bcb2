// Stand-in for the Fluid library's FluidTemplate, written from its callers in SSkinSettings:
// a FluidListBox draws and taps every one of its rows through one shared template instance.
using System.Collections.Generic;
using Fluid.Controls;

namespace Fluid
{
	public class FluidTemplate
	{
		private readonly List<FluidControl> controls = new List<FluidControl>();

		/// <summary>
		/// Builds the template's controls once, through InitControl.
		/// </summary>
		public FluidTemplate()
		{
			InitControl();
		}

		/// <summary>
		/// The controls that the current row shows, painted in order, the last on top.
		/// </summary>
		public List<FluidControl> Controls
		{
			get { return controls; }
		}

		/// <summary>
		/// The list row that the template shows or that was tapped.
		/// </summary>
		public int ItemIndex { get; private set; }

		protected virtual void InitControl()
		{
		}

		protected virtual void OnItemUpdate(object value)
		{
		}

		protected virtual void OnBindValue(object value)
		{
		}

		/// <summary>
		/// Sets the template up to show the row at index, whose value is value.
		/// </summary>
		internal void Update(int index, object value)
		{
			ItemIndex = index;
			OnItemUpdate(value);
		}
	}
}
